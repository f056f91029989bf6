/*
 * Checks that the path helpers give file and folder names and parent paths, and return null info
 * for a missing folder. It also checks that a media type comes from a file's extension, and that a
 * stash file name saved to settings is the one the logged-in app's disk holds. Each test builds
 * what it needs and asserts at once.
 */
using System.IO;
using SquirrelStash.Code.Utility;
using SquirrelStash.Model;
using Xunit;

namespace SquirrelStash.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void PathsGiveTheNamesAndKeysThatTheStoreAgreesOn()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Holiday");
            string file = Path.Combine(folder, "sun.png");
            Assert.Equal("sun.png", PathRoutines.NameFromPath(file));
            // A trailing separator still yields the folder's own name, not an empty string.
            Assert.Equal("Holiday", PathRoutines.NameFromPath(folder + Path.DirectorySeparatorChar));
            Assert.Equal(folder, PathRoutines.RemoveLastSlash(folder + Path.DirectorySeparatorChar));
            // The result is the same whether or not the path ends in a separator.
            Assert.Equal(folder, PathRoutines.RemoveLastSlash(folder));
            Assert.Equal(folder, PathRoutines.RemoveLastPathComponent(file));
            // A folder path loses its last component just as a file path does.
            Assert.Equal(folder, PathRoutines.RemoveLastPathComponent(Path.Combine(folder, "Beach")));
            // The GUID makes the name all but certain not to exist, so null is expected.
            Assert.Null(PathRoutines.GetDirectoryInfo(Path.Combine(folder, "missing-" + System.Guid.NewGuid())));
        }

        [Fact]
        public void TheTypeOfAFileComesFromItsExtension()
        {
            // Upper-case ".WMV" still maps to Video, so the extension match ignores case.
            Assert.Equal(MediaItemType.Video, PathRoutines.TypeFromPath("a/clip.WMV"));
            Assert.Equal(MediaItemType.Picture, PathRoutines.TypeFromPath("a/sun.jpg"));
            Assert.Equal(MediaItemType.Audio, PathRoutines.TypeFromPath("a/song.mp3"));
            Assert.Equal(MediaItemType.Unknown, PathRoutines.TypeFromPath("a/squirrelplaylist.wpl"));
            // A name with no extension falls to Unknown.
            Assert.Equal(MediaItemType.Unknown, PathRoutines.TypeFromPath("a/notes"));
        }

        [Fact]
        public void TheStashChosenByTheManagerIsTheOneTheAddInOpens()
        {
            // Built with choose: false, the stash starts with no file name in settings, as the
            // next assertion expects.
            using (Stash stash = new Stash(choose: false))
            {
                Assert.Null(Settings.GetStashFileName());
                Settings.SetStashFileName(stash.FileName);
                // The settings file lies under the stash's temp folder.
                Assert.StartsWith(stash.Folder, Settings.GetConfigPath());
                Assert.Equal(stash.FileName, Settings.GetStashFileName());
                // A null result from LogIn is what the tests take as a successful start.
                Assert.Null(stash.LogIn());
                Assert.Equal(stash.FileName, stash.App.Disk.FileName);
            }
        }
    }
}
