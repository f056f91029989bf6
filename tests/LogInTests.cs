/*
 * Checks Application's log-in answers: null on success, otherwise a message. Refusals are checked
 * to leave no disk, page or logged-in state behind, and success is checked to open the root
 * gallery.
 */
using SquirrelStash.Code.Utility;
using SquirrelStash.Controllers;
using Xunit;

namespace SquirrelStash.Tests
{
    public class LogInTests
    {
        [Fact]
        public void NoChosenStashIsRefused()
        {
            // choose is false, so the stash file is created but never recorded in settings, and
            // log-in has no file to open.
            using (Stash stash = new Stash(choose: false))
            {
                Assert.Contains("has not been chosen", stash.LogIn());
                Assert.Null(Settings.GetStashFileName());
                Assert.Null(stash.App.Disk);
            }
        }

        [Fact]
        public void AWrongPasswordIsRefusedAndLeavesNothingMounted()
        {
            using (Stash stash = new Stash())
            {
                Assert.Equal("The password is not correct.", stash.LogIn("wrong"));
                Assert.False(stash.App.IsLoggedIn);
                Assert.Null(stash.CurrentPage);
            }
        }

        [Fact]
        public void AnUnlicensedCopyRefusesAStashOver1000MB()
        {
            // 1001 MB is one over the 1000 MB an unlicensed copy accepts; the refusal also sets
            // the licence message.
            using (Stash stash = new Stash(size: 1001))
            {
                Assert.Equal(Stash.Text("Shell_UnlicencedStashSizeExceeded"), stash.LogIn());
                Assert.Null(stash.App.Disk);
                Assert.Equal(Stash.Text("Shell_UnlicensedMessage"), stash.App.LicenseMessage);
            }
        }

        [Fact]
        public void TheRightPasswordShowsTheGalleryOfTheRootFolder()
        {
            using (Stash stash = new Stash())
            {
                stash.Fill("song.mp3");
                Assert.Null(stash.LogIn());

                Assert.True(stash.App.IsLoggedIn);
                Assert.Equal("ItemGalleryPage", stash.CurrentPage);
                ItemGalleryController controller = (ItemGalleryController) stash.Property("Controller");
                // The gallery folder's path carries no trailing slash, so the root directory has
                // its last slash removed before comparing.
                Assert.Equal(PathRoutines.RemoveLastSlash(stash.Root), controller.Folder.Path);
                Assert.Equal("stash.ss: " + PathRoutines.NameFromPath(stash.Root), controller.Folder.FullPathName);
                // Only song.mp3 was put in the stash, so the root gallery holds exactly one item.
                Assert.Single(controller.Folder.FilteredItems);
            }
        }
    }
}
