// Stand-in for Windows Media Center (the host program, not rebuilt): a UI timer that
// raises Tick every Interval milliseconds while it is enabled.
using System;

namespace Microsoft.MediaCenter.UI
{
    public class Timer : ModelItem
    {
        private System.Threading.Timer timer;
        private bool enabled;

        public Timer(IModelItemOwner owner)
        {
            this.Interval = 1000;
        }

        public event EventHandler Tick;

        // Milliseconds between ticks.
        public int Interval { get; set; }

        public bool Enabled
        {
            get
            {
                return this.enabled;
            }

            set
            {
                if (this.timer != null)
                {
                    this.timer.Dispose();
                    this.timer = null;
                }

                this.enabled = value;
                if (value)
                {
                    int period = Math.Max(1, this.Interval);
                    this.timer = new System.Threading.Timer(this.OnTimer, null, period, period);
                }
            }
        }

        public void Stop()
        {
            this.Enabled = false;
        }

        /// <summary>
        /// In this stub Tick is raised on the thread-pool thread that System.Threading.Timer calls
        /// back on. Media Center's Timer raises it on the UI thread.
        /// </summary>
        private void OnTimer(object state)
        {
            EventHandler handler = this.Tick;
            if (this.enabled && handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
