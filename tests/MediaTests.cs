/*
 * Exercises the item gallery of a logged-in stash: browsing folders, filtering by type and making
 * thumbnails. It also checks what selecting pictures, music and videos does to the page session
 * and the host environment. xUnit makes a new instance for each test, so every test starts with a
 * freshly filled stash open on its root gallery and ends with that stash disposed. The helpers
 * read the current page's controller on each use, so once a folder is opened they see that folder.
 * Stash.Fill makes clip.mp4 with ffmpeg, so these tests need it to run.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.MediaCenter;
using Microsoft.MediaCenter.UI;
using SquirrelStash.Code.Utility;
using SquirrelStash.Controllers;
using SquirrelStash.Model;
using Xunit;

namespace SquirrelStash.Tests
{
    /// <summary>
    /// The gallery's jobs on an open stash: clip.mp4, song.mp3, notes.txt, Holiday/sun.png and
    /// Holiday/Beach/sea.jpg.
    /// </summary>
    public sealed class MediaTests : IDisposable
    {
        private readonly Stash stash = new Stash();

        public MediaTests()
        {
            this.stash.Fill("clip.mp4", "song.mp3", "notes.txt", "Holiday/sun.png", "Holiday/Beach/sea.jpg");
            // Log-in mounts the stash after Fill has dismounted it, and a null answer means it
            // opened on the root gallery.
            Assert.Null(this.stash.LogIn());
        }

        public void Dispose()
        {
            this.stash.Dispose();
        }

        private MediaFolder Folder
        {
            get { return ((ItemGalleryController) this.stash.Property("Controller")).Folder; }
        }

        private MediaItem Item(string name)
        {
            // Single throws unless exactly one visible item has the name, so a filtered-out or
            // duplicated name fails the test here.
            return this.Folder.FilteredItems.Cast<MediaItem>().Single(item => item.Name == name);
        }

        private MediaCenterEnvironment Environment
        {
            get { return this.stash.Host.MediaCenterEnvironment; }
        }

        [Fact]
        public void SelectingAFolderOpensItsGalleryAndBackReturns()
        {
            // notes.txt is absent from the root listing, so the gallery leaves out files of a type
            // it does not show. The names are sorted ordinally here so the check does not depend
            // on the gallery's order; the Holiday listing is checked in its own order.
            Assert.Equal(new[] { "Holiday", "clip.mp4", "song.mp3" }, this.Folder.FilteredItems.Cast<MediaItem>().Select(item => item.Name).OrderBy(name => name, StringComparer.Ordinal));
            this.Item("Holiday").SelectItemCommand.Invoke();
            Assert.Equal(new[] { "Beach", "sun.png" }, this.Folder.FilteredItems.Cast<MediaItem>().Select(item => item.Name));
            // The path name ends in the root folder's name followed by " / Holiday", one step for
            // the opened folder.
            Assert.EndsWith(": " + PathRoutines.NameFromPath(this.stash.Root) + " / Holiday", this.Folder.FullPathName);

            this.stash.App.GoBack();
            // GoBack returns to the root gallery and its three items.
            Assert.Equal(3, this.Folder.FilteredItems.Count);
        }

        [Fact]
        public void TheGalleryIsFilteredByType()
        {
            ItemGalleryController controller = (ItemGalleryController) this.stash.Property("Controller");
            controller.ShowVideoContent();
            Assert.Equal("clip.mp4", Assert.Single(this.Folder.FilteredItems.Cast<MediaItem>()).Name);
            controller.ShowPictureContent();
            // The root holds no picture file of its own, and the picture filter keeps only the
            // Holiday folder.
            Assert.Equal("Holiday", Assert.Single(this.Folder.FilteredItems.Cast<MediaItem>()).Name);
            controller.ShowAudioContent();
            Assert.Equal("song.mp3", Assert.Single(this.Folder.FilteredItems.Cast<MediaItem>()).Name);
            controller.ShowAllContent();
            Assert.Equal(3, this.Folder.FilteredItems.Count);
        }

        [Fact]
        public void ThumbnailsAreMadeWhenTheViewAsksForThem()
        {
            // Thumbnails stay null until RequestSlowData is called for an item's index, as the
            // view does when it shows the item.
            Assert.Null(this.Item("Holiday").ThumbnailImage);
            for (int i = 0; i < this.Folder.FilteredItems.Count; i++)
            {
                this.Folder.FilteredItems.RequestSlowData(i);
            }
            Assert.EndsWith("/FolderImage", this.Item("Holiday").ThumbnailImage.Source);
            Assert.EndsWith("/MusicFile", this.Item("song.mp3").ThumbnailImage.Source);
            // The video gets no thumbnail from slow data; its thumbnail comes from extracted
            // images, as the extraction test shows.
            Assert.Null(this.Item("clip.mp4").ThumbnailImage);

            this.Item("Holiday").SelectItemCommand.Invoke();
            // In Holiday the order is Beach then sun.png, so index 1 loads the thumbnail of
            // sun.png, a file URL to the picture itself.
            this.Folder.FilteredItems.RequestSlowData(1);
            Assert.Equal("file://" + Path.Combine(this.stash.Root, "Holiday", "sun.png"), this.Item("sun.png").ThumbnailImage.Source);
        }

        [Fact]
        public void SelectingAPictureShowsItOnThePicturePage()
        {
            this.Item("Holiday").SelectItemCommand.Invoke();
            // The same slow-data request is made before sun.png is selected, as the view would
            // make it before the item could be picked.
            this.Folder.FilteredItems.RequestSlowData(1);
            this.Item("sun.png").SelectItemCommand.Invoke();

            Assert.Equal("PicturePage", this.stash.CurrentPage);
            // The picture page shows the selected file as its background.
            Assert.EndsWith("Holiday/sun.png", ((PicturePage) this.stash.Property("Page")).Background.Source);
        }

        [Fact]
        public void SelectingMusicPlaysIt()
        {
            this.Item("song.mp3").SelectItemCommand.Invoke();
            Assert.Equal(MediaType.Audio, this.Environment.LastMediaType);
            // Music plays at once through the host with the file's full path, and no details page
            // is opened.
            Assert.Equal(Path.Combine(this.stash.Root, "song.mp3"), this.Environment.LastMedia);
        }

        [Fact]
        public void SelectingAVideoShowsItsDetailsWhoseCommandsPlayAndQueueIt()
        {
            this.Item("clip.mp4").SelectItemCommand.Invoke();
            Assert.Equal("DetailsPage", this.stash.CurrentPage);
            DetailsPage page = (DetailsPage) this.stash.Property("Page");
            Assert.Equal("clip.mp4", page.Title);
            Assert.Empty(page.ImageNames);
            // The details page lists its play, queue and extract commands in this order, so the
            // indexes used below select them.
            Assert.Equal(new[] { Stash.Text("VideoPlay"), Stash.Text("VideoAddRemoveFromQueue"), Stash.Text("VideoExtractImages") },
                page.Commands.Cast<Command>().Select(command => command.Description));

            ((Command) page.Commands[0]).Invoke();
            Assert.Equal(MediaType.Video, this.Environment.LastMediaType);
            Assert.Equal(Path.Combine(this.stash.Root, "clip.mp4"), this.Environment.LastMedia);

            ((Command) page.Commands[1]).Invoke();
            // The queue command toggles: the first call adds the file, and a second call removes
            // it and leaves the queue empty.
            Assert.True(this.stash.App.VideoPlayList.Contains(Path.Combine(this.stash.Root, "clip.mp4")));
            ((Command) page.Commands[1]).Invoke();
            Assert.Equal(0, this.stash.App.VideoPlayList.Count);
        }

        [Fact]
        public void ExtractingAVideosImagesListsThemOnItsDetailsPage()
        {
            MediaItem video = this.Item("clip.mp4");
            video.SelectItemCommand.Invoke();
            DetailsPage page = (DetailsPage) this.stash.Property("Page");
            ((Command) page.Commands[2]).Invoke();
            // Extraction answers at once with a host dialog and does its work on another thread,
            // so IsGeneratingImages is polled until it clears.
            Assert.Equal(Stash.Text("VideoExtractImagesMessage"), this.Environment.LastDialogText);

            Stash.WaitFor(() => !video.IsGeneratingImages);
            // The number of images written matches the configured thumbnail count, and each listed
            // image exists as a file.
            Assert.Equal(Settings.GetNumberGeneratedThumbnails(), page.ImageNames.Count);
            Assert.All(page.ImageNames, name => Assert.True(File.Exists(name)));
            video.CompleteVisuals();
            // CompleteVisuals makes the first extracted image the video's thumbnail. The parent
            // folder still holds three items, so the images are not added to the gallery.
            Assert.Equal("file://" + page.ImageNames[0], video.ThumbnailImage.Source);
            Assert.Equal(3, video.ParentFolder.Items.Count);
        }

        [Fact]
        public void TheVideoQueueIsWrittenAndPlayedFullScreenThenCleared()
        {
            string video = Path.Combine(this.stash.Root, "clip.mp4");
            this.stash.App.VideoPlayList.AddMediaFile(video);
            this.stash.App.PlayVideoQueue();

            string playlist = Path.Combine(this.stash.Root, "squirrelplaylist.wpl");
            // The queue is written as squirrelplaylist.wpl in the stash root, with the video's
            // full path in a src attribute. The host plays that playlist, not the video itself,
            // and plays it full screen.
            Assert.Contains("src=\"" + video + "\"", File.ReadAllText(playlist));
            Assert.Equal(playlist, this.Environment.LastMedia);
            Assert.True(this.Environment.MediaExperience.IsFullScreen);

            this.stash.App.ClearVideoQueue();
            Assert.Equal(0, this.stash.App.VideoPlayList.Count);
        }

        [Fact]
        public void TheSlideShowShowsEveryPictureInTurnOnTheGlobalTimer()
        {
            this.stash.App.PlayPictureSlideShow();
            Assert.Equal("PicturePage", this.stash.CurrentPage);
            PicturePage page = (PicturePage) this.stash.Property("Page");
            // The slide show starts at Beach/sea.jpg, moves to Holiday/sun.png on the global timer
            // and then returns to sea.jpg, going round every picture in the stash.
            Assert.EndsWith("Beach/sea.jpg", page.Background.Source);
            Assert.True(this.stash.App.IsGlobalTimerRunning);

            Stash.WaitFor(() => page.Background.Source.EndsWith("Holiday/sun.png"));
            Stash.WaitFor(() => page.Background.Source.EndsWith("Beach/sea.jpg"));
            this.stash.App.Exit();
            // Exit stops the global timer that drives the slide show.
            Assert.False(this.stash.App.IsGlobalTimerRunning);
        }

        [Fact]
        public void MessageBoxShowsAMediaCenterDialog()
        {
            // MessageBox reaches the host as a Media Center dialog, with text and caption kept
            // apart.
            this.stash.App.MessageBox("text", "caption");
            Assert.Equal("text", this.Environment.LastDialogText);
            Assert.Equal("caption", this.Environment.LastDialogCaption);
        }

        [Fact]
        public void GoToModifyShowsTheDetailsPageAndRefusesAMissingPage()
        {
            DetailsPage page = new DetailsPage();
            this.stash.App.GoToModify(page);
            Assert.Equal("DetailsPage", this.stash.CurrentPage);
            Assert.Same(page, this.stash.Property("Page"));
            // A null page is refused with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => this.stash.App.GoToModify(null));
        }
    }
}
