// Stand-in for Windows Media Center (the host program, not rebuilt): the interfaces an
// add-in implements and the host object it is launched with.
using System;
using System.Collections.Generic;

namespace Microsoft.MediaCenter.Hosting
{
    public interface IAddInModule
    {
        void Initialize(Dictionary<string, object> appInfo, Dictionary<string, object> entryPointInfo);

        void Uninitialize();
    }

    public interface IAddInEntryPoint
    {
        void Launch(AddInHost host);
    }

    public class AddInHost
    {
        public MediaCenterEnvironment MediaCenterEnvironment { get; } = new MediaCenterEnvironment();

        public ApplicationContext ApplicationContext { get; } = new ApplicationContext();
    }

    public class ApplicationContext
    {
        public bool IsClosed { get; private set; }

        public void CloseApplication()
        {
            this.IsClosed = true;
            Console.WriteLine("CloseApplication");
        }
    }
}
