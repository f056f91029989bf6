// Stand-in for Windows Media Center (the host program, not rebuilt): running work later
// or on a worker thread, as the host's UI thread would.
using System.Threading;

namespace Microsoft.MediaCenter.UI
{
    public delegate void DeferredHandler(object args);

    public static class Application
    {
        // Runs the handler at once, on the calling thread.
        public static void DeferredInvoke(DeferredHandler handler, object args)
        {
            handler(args);
        }

        // Runs the worker on a thread-pool thread, then the result handler with the same args.
        public static void DeferredInvokeOnWorkerThread(DeferredHandler workerHandler, DeferredHandler resultHandler, object args)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                workerHandler(args);
                if (resultHandler != null)
                {
                    resultHandler(args);
                }
            });
        }
    }
}
