/*
 * Drives the add-in entry class the way the Media Center host would. It checks that launching it
 * opens the log-in page, and that exiting and then uninitializing close the host context and
 * dismount the stash.
 */
using System.Collections.Generic;
using Microsoft.MediaCenter.Hosting;
using Xunit;

namespace SquirrelStash.Tests
{
    public class AddInTests
    {
        [Fact]
        public void LaunchThroughTheEntryClassShowsTheLogInPage()
        {
            using (new Stash())
            {
                AddIn addIn = new AddIn();
                addIn.Initialize(new Dictionary<string, object>(), new Dictionary<string, object>());
                // Launch needs only a host and empty settings dictionaries; the second test calls
                // it without Initialize at all.
                addIn.Launch(new AddInHost());

                Assert.Equal("LogInPage", HistoryOrientedPageSession.Current.CurrentPage);
                Assert.Same(Application.Current, HistoryOrientedPageSession.Current.CurrentProperties["Application"]);
            }
        }

        [Fact]
        public void ExitClosesTheApplicationAndUninitializeDismountsTheStash()
        {
            using (Stash stash = new Stash())
            {
                AddIn addIn = new AddIn();
                AddInHost host = new AddInHost();
                addIn.Launch(host);
                Assert.Null(Application.Current.LogIn(Stash.Password));
                Application.Current.ClearMedia();
                // ClearMedia shows up at the host: the last media it was handed ends in
                // SafeSquirrel.wmv.
                Assert.EndsWith("SafeSquirrel.wmv", (string) host.MediaCenterEnvironment.LastMedia);

                Application.Current.Exit();
                Assert.True(host.ApplicationContext.IsClosed);
                // Uninitialize runs after Exit, and the check below shows the stash's disk
                // dismounted.
                addIn.Uninitialize();
                Assert.False(Application.Current.Disk.IsMounted);
            }
        }
    }
}
