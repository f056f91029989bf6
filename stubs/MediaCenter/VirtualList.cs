// Stand-in for Windows Media Center (the host program, not rebuilt): a list whose items
// get their slow data (such as thumbnails) filled in when a view shows them.
using System.Collections;

namespace Microsoft.MediaCenter.UI
{
    public delegate void RequestSlowDataHandler(VirtualList list, int index);

    public class VirtualList : ArrayList
    {
        public bool EnableSlowDataRequests { get; set; }

        public RequestSlowDataHandler RequestSlowDataHandler { get; set; }

        // Called by the host's view when it shows item index.
        public void RequestSlowData(int index)
        {
            if (this.EnableSlowDataRequests && this.RequestSlowDataHandler != null)
            {
                this.RequestSlowDataHandler(this, index);
            }
        }
    }
}
