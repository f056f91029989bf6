/*
 * Represents a picture file. Its thumbnail is the picture itself, and selecting it opens a picture
 * page with that image as the background.
 */
using System;
using SquirrelStash.Model;
using Microsoft.MediaCenter.UI;

namespace SquirrelStash.Code.Model
{
    public class PictureMediaFile : MediaFile
    {
        public PictureMediaFile(MediaStore store, MediaFolder parent, string path, MediaItemType type)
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
                // Loads the full picture through a file URI as the thumbnail; this runs only when
                // none is set yet.
                ThumbnailImage = new Image("file://" + this.Path);
            }
        }

        protected override void SelectItem(object sender, EventArgs args)
        {
            // Builds a page for just this picture, unlike the slideshow, which builds it from a
            // playlist.
            PicturePage page = new PicturePage();
            page.Background = this.ThumbnailImage;

            Application.Current.GoToPicture(page);
        }
    }
}
