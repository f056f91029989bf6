using System.Collections.Generic;
using Microsoft.MediaCenter.Hosting;

namespace SquirrelStash
{
    /// <summary>
    /// Entry class that Media Center creates from Registration.xml.
    /// </summary>
    public class AddIn : IAddInModule, IAddInEntryPoint
    {
        private static HistoryOrientedPageSession s_session;

        public void Initialize( Dictionary<string, object> appInfo, Dictionary<string, object> entryPointInfo )
        {
        }

        /// <summary>
        /// Called when the host closes the add-in; dismounts the open stash.
        /// </summary>
        public void Uninitialize()
        {
            Application.Current.Shutdown();
        }

        public void Launch( AddInHost host )
        {
            s_session = new HistoryOrientedPageSession();
            Application app = new Application( s_session, host );
            app.GoToStartPage();
        }
    }
}
