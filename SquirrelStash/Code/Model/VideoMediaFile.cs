/*
 * Gives a video in the media store a thumbnail and a details page with play, queue and
 * extract-images commands. CompleteVisuals and SelectItem both look up the video's generated
 * images through Thumbnails, so images made by ExtractImages become the thumbnail and gallery the
 * next time they are read. ExtractImages sets IsGeneratingImages, defers the generation to a
 * worker, and clears the flag once the application has been told the images are ready.
 */
using System;
using System.Collections.Generic;
using SquirrelStash.Model;
using SquirrelStash.Code.Utility;
using Microsoft.MediaCenter.UI;

namespace SquirrelStash.Code.Model
{
    /// <summary>
    /// Video file whose thumbnail is the first of its generated images; selecting it shows its
    /// details page.
    /// </summary>
    public class VideoMediaFile : MediaFile
    {
        private bool isGeneratingImages;

        public VideoMediaFile(MediaStore store, MediaFolder parent, string path, MediaItemType type)
            : base(store, parent, path, type)
        {
        }

        public override bool IsGeneratingImages
        {
            get
            {
                return this.isGeneratingImages;
            }
            set
            {
                this.isGeneratingImages = value;
                // Raised on every set, even when the value is unchanged, so bound UI refreshes
                // each time.
                FirePropertyChanged("IsGeneratingImages");
            }
        }

        public override void CompleteVisuals()
        {
            // After an image has been set, later calls do nothing; while the folder has no images,
            // the thumbnail stays null and the next call looks again.
            if ( this.ThumbnailImage == null )
            {
                List<string> images = Thumbnails.GetThumbnailFileNames(this.Path);
                if ( images.Count > 0 )
                {
                    // The names come back sorted, so this is the lowest-numbered image, e.g.
                    // clip.wmv.000.jpg before clip.wmv.001.jpg.
                    this.ThumbnailImage = new Image("file://" + images[0]);
                }
            }
        }

        protected override void SelectItem(object sender, EventArgs args)
        {
            DetailsPage page = new DetailsPage();
            page.Title = this.Name;
            page.ImageNames = Thumbnails.GetThumbnailFileNames(this.Path);
            AddCommand(page, Resources.VideoPlay, PlayVideo);
            AddCommand(page, Resources.VideoAddRemoveFromQueue, AddRemoveFromQueue);
            AddCommand(page, Resources.VideoExtractImages, ExtractImages);

            Application.Current.GoToDetails(page);
        }

        private void AddCommand(DetailsPage page, string description, EventHandler handler)
        {
            DetailsCommand command = new DetailsCommand(page, description);
            // Each handler reads the path from the command it receives rather than from this file.
            command.ItemPath = this.Path;
            command.Invoked += handler;
            page.Commands.Add(command);
        }

        private void PlayVideo(object sender, EventArgs args)
        {
            Application.Current.MediaCenterEnvironment.PlayMedia(Microsoft.MediaCenter.MediaType.Video, ((DetailsCommand)sender).ItemPath, false);
        }

        private void AddRemoveFromQueue(object sender, EventArgs args)
        {
            string itemPath = ((DetailsCommand)sender).ItemPath;
            Playlist queue = Application.Current.VideoPlayList;
            // A video that is already queued is removed; any other video is added.
            if ( queue.Contains(itemPath) )
            {
                queue.RemoveMediaFile(itemPath);
            }
            else
            {
                queue.AddMediaFile(itemPath);
            }
        }

        private void ExtractImages(object sender, EventArgs args)
        {
            DetailsCommand command = (DetailsCommand)sender;
            this.IsGeneratingImages = true;
            Application.Current.MessageBox(Resources.VideoExtractImagesMessage, Resources.VideoExtractImages);
            // The images are made on a worker thread; the page is told when they are ready.
            object[] request = new object[] { new ThumbnailRequest(command.ItemPath, command.Page) };
            Microsoft.MediaCenter.UI.Application.DeferredInvokeOnWorkerThread(
                Application.Current.GenerateVideoDetailThumbnails, ImagesReady, request);
        }

        private void ImagesReady(object args)
        {
            Application.Current.NotifyDetailThumbnailsReady(args);
            this.IsGeneratingImages = false;
        }
    }
}
