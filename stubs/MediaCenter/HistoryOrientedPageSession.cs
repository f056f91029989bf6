// Stand-in for Windows Media Center (the host program, not rebuilt): page navigation.
// A page is a resx address; it is looked up as the host would, then kept and printed.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

namespace Microsoft.MediaCenter.Hosting
{
    public class HistoryOrientedPageSession
    {
        private const string Scheme = "resx://";

        private readonly Stack<KeyValuePair<string, IDictionary<string, object>>> history =
            new Stack<KeyValuePair<string, IDictionary<string, object>>>();

        public HistoryOrientedPageSession()
        {
            Current = this;
        }

        // The most recently constructed session.
        public static HistoryOrientedPageSession Current { get; private set; }

        public string CurrentPage
        {
            get { return this.history.Count == 0 ? null : this.history.Peek().Key; }
        }

        public IDictionary<string, object> CurrentProperties
        {
            get { return this.history.Count == 0 ? null : this.history.Peek().Value; }
        }

        // source is resx://<AssemblyName>/<ResourceBaseName>/<ResourceName>.
        public void GoToPage(string source, IDictionary<string, object> uiProperties)
        {
            string[] parts = source == null || !source.StartsWith(Scheme, StringComparison.Ordinal)
                ? new string[0]
                : source.Substring(Scheme.Length).Split('/');
            if (parts.Length != 3)
            {
                throw new ArgumentException("Not a resx page address: " + source);
            }

            Assembly assembly = Assembly.Load(parts[0]);
            object page = new ResourceManager(parts[1], assembly).GetObject(parts[2]);
            if (page == null)
            {
                throw new ArgumentException("Page resource not found: " + source);
            }

            IDictionary<string, object> properties = uiProperties ?? new Dictionary<string, object>();
            this.history.Push(new KeyValuePair<string, IDictionary<string, object>>(parts[2], properties));
            this.PrintCurrentPage();
        }

        public void BackPage()
        {
            if (this.history.Count > 1)
            {
                this.history.Pop();
                this.PrintCurrentPage();
            }
        }

        private void PrintCurrentPage()
        {
            Console.WriteLine("Page: " + this.CurrentPage);
            foreach (KeyValuePair<string, object> property in this.CurrentProperties)
            {
                string value = property.Value == null ? "(null)" : property.Value.ToString();
                Console.WriteLine("  " + property.Key + " = " + value);
            }
        }
    }
}
