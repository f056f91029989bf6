/*
 * Represents an audio file in the stash. It never generates images and shows one shared music-file
 * image as its thumbnail. Selecting it plays the file through Media Center.
 */
using System;
using SquirrelStash.Model;
using Microsoft.MediaCenter.UI;

namespace SquirrelStash.Code.Model
{
    public class AudioMediaFile : MediaFile
    {
        /// <summary>
        /// Shared by all audio items and loaded once from resources.
        /// </summary>
        private static Image defaultThumbnailImage = new Image("resx://Talnero.SquirrelStash/SquirrelStash.Resources/MusicFile");

        public AudioMediaFile(MediaStore store, MediaFolder parent, string path, MediaItemType type)
            : base(store, parent, path, type)
        {
        }

        public override bool IsGeneratingImages
        {
            get
            {
                return false;
            }
            set
            {
                // Do nothing
            }
        }

        public override void CompleteVisuals()
        {
            if ( this.ThumbnailImage == null )
            {
                this.ThumbnailImage = AudioMediaFile.defaultThumbnailImage;
            }
        }

        /// <summary>
        /// Plays without queueing, so the track replaces the current media.
        /// </summary>
        protected override void SelectItem(object sender, EventArgs args)
        {
            SquirrelStash.Application.Current.MediaCenterEnvironment.PlayMedia(Microsoft.MediaCenter.MediaType.Audio, this.Path, false);
        }
    }
}
