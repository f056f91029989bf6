/*
 * Each test fills a stash with two pictures in nested folders and logs in. It then changes files
 * on disk and polls with Stash.WaitFor until the store shows the change before asserting. The
 * store is read through the gallery's controller, so the assertions see what the gallery sees.
 */
using System;
using System.IO;
using System.Linq;
using SquirrelStash.Controllers;
using SquirrelStash.Model;
using Xunit;

namespace SquirrelStash.Tests
{
    /// <summary>
    /// Changes made to the files of an open stash reach the gallery through the store's watcher.
    /// </summary>
    public sealed class WatchTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so this stash is built anew and disposed around
        /// each test.
        /// </summary>
        private readonly Stash stash = new Stash();

        public WatchTests()
        {
            // The nested Beach folder lets the rename tests check items two levels below a renamed
            // folder.
            this.stash.Fill("Holiday/sun.png", "Holiday/Beach/sea.jpg");
            Assert.Null(this.stash.LogIn());
        }

        public void Dispose()
        {
            this.stash.Dispose();
        }

        private MediaStore Store
        {
            // The controller is fetched by name and cast, so the store is the one the gallery
            // itself uses.
            get { return ((ItemGalleryController) this.stash.Property("Controller")).Folder.MediaStore; }
        }

        private string InStash(params string[] names)
        {
            // For example, InStash("Trip", "Beach") gives Root/Trip/Beach.
            return Path.Combine(this.stash.Root, Path.Combine(names));
        }

        private bool Has(string path)
        {
            try
            {
                // A missing path may come back as null or as a KeyNotFoundException, and both
                // count as absent.
                return this.Store.GetItem(path) != null;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                return false;
            }
        }

        [Fact]
        public void AFileCreatedRenamedAndDeletedIsFollowed()
        {
            MediaFolder root = this.Store.RootFolder;
            File.WriteAllText(this.InStash("song.mp3"), "");
            // Watcher events arrive asynchronously, so each change is polled for before any
            // assertion.
            Stash.WaitFor(() => this.Has(this.InStash("song.mp3")));
            Assert.Contains(this.Store.GetItem(this.InStash("song.mp3")), root.Items.Cast<MediaItem>());

            File.Move(this.InStash("song.mp3"), this.InStash("tune.mp3"));
            // Waiting for both conditions ensures the old key is gone, not just that the new one
            // has appeared.
            Stash.WaitFor(() => this.Has(this.InStash("tune.mp3")) && !this.Has(this.InStash("song.mp3")));
            Assert.Equal("tune.mp3", this.Store.GetItem(this.InStash("tune.mp3")).Name);

            File.Delete(this.InStash("tune.mp3"));
            Stash.WaitFor(() => !this.Has(this.InStash("tune.mp3")));
            // Before the delete, the root held the Holiday folder and song.mp3. Afterwards only
            // Holiday is left.
            Assert.Single(root.Items);
        }

        [Fact]
        public void TheItemsBelowARenamedFolderTakeItsNewName()
        {
            Directory.Move(this.InStash("Holiday"), this.InStash("Trip"));
            // Only the folder is waited for, and the assertions below expect its children to be
            // re-keyed by then.
            Stash.WaitFor(() => this.Has(this.InStash("Trip")));

            Assert.False(this.Has(this.InStash("Holiday", "sun.png")));
            Assert.Equal(this.InStash("Trip", "sun.png"), this.Store.GetItem(this.InStash("Trip", "sun.png")).Path);
            Assert.Equal(this.InStash("Trip", "Beach", "sea.jpg"), this.Store.GetItem(this.InStash("Trip", "Beach", "sea.jpg")).Path);
            MediaFolder beach = (MediaFolder) this.Store.GetItem(this.InStash("Trip", "Beach"));
            // FullPathName joins folder names with " / ".
            Assert.EndsWith(" / Trip / Beach", beach.FullPathName);
        }

        [Fact]
        public void AFolderDeletedAndMadeAgainWithTheSameFileHoldsItOnce()
        {
            // Moved out of the stash, the folder is reported deleted as a whole.
            Directory.Move(this.InStash("Holiday"), Path.Combine(this.stash.Folder, "Holiday"));
            Stash.WaitFor(() => !this.Has(this.InStash("Holiday")));
            // The file inside goes with its folder, without an event of its own.
            Assert.False(this.Has(this.InStash("Holiday", "sun.png")));

            Directory.CreateDirectory(this.InStash("Holiday"));
            Stash.WaitFor(() => this.Has(this.InStash("Holiday")));
            File.WriteAllText(this.InStash("Holiday", "sun.png"), "");
            Stash.WaitFor(() => this.Has(this.InStash("Holiday", "sun.png")));
            // One item shows that the re-created sun.png did not bring back a second entry.
            Assert.Single(((MediaFolder) this.Store.GetItem(this.InStash("Holiday"))).Items);
        }

        [Fact]
        public void AFolderMovedInBringsTheFilesAndFoldersItHolds()
        {
            // The tree is built outside Root, so the store first sees it when it is moved in.
            string outside = Path.Combine(this.stash.Folder, "Trip");
            Directory.CreateDirectory(Path.Combine(outside, "Beach"));
            File.WriteAllText(Path.Combine(outside, "sun.png"), "");
            File.WriteAllText(Path.Combine(outside, "Beach", "waves.mp3"), "");

            Directory.Move(outside, this.InStash("Trip"));
            Stash.WaitFor(() => this.Has(this.InStash("Trip")));
            // The children arrive with the moved folder, not through their own create events.
            Assert.True(this.Has(this.InStash("Trip", "sun.png")));
            MediaFolder beach = (MediaFolder) this.Store.GetItem(this.InStash("Trip", "Beach"));
            Assert.Contains(this.Store.GetItem(this.InStash("Trip", "Beach", "waves.mp3")), beach.Items.Cast<MediaItem>());
        }
    }
}
