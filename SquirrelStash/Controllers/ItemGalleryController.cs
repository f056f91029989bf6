/*
 * Gallery-page controller over one folder. The Show methods set the folder's Filter, which
 * rebuilds the folder's FilteredItems list that the page displays; Unknown means no filtering.
 */
using Microsoft.MediaCenter.UI;
using SquirrelStash.Model;

namespace SquirrelStash.Controllers
{
    public class ItemGalleryController : ModelItem
    {
        private MediaFolder folder;

        public ItemGalleryController( MediaFolder folder )
        {
            this.folder = folder;
        }

        public ItemGalleryController()
        {
            // Builds its own MediaStore over fixed paths under c:\temp, which scans that
            // directory, and shows its root.
            MediaStore store = new MediaStore( "c:\\temp\\stash\\", "c:\\temp\\teststash.ss" );
            this.folder = store.RootFolder;
        }

        public MediaFolder Folder
        {
            get
            {
                return this.folder;
            }
        }

        public string ItemSize
        {
            get
            {
                // Always "Small".
                return "Small";
            }
        }

        public void ShowAllContent()
        {
            this.Folder.Filter = MediaItemType.Unknown;
        }

        public void ShowVideoContent()
        {
            this.Folder.Filter = MediaItemType.Video;
        }

        public void ShowPictureContent()
        {
            this.Folder.Filter = MediaItemType.Picture;
        }

        public void ShowAudioContent()
        {
            this.Folder.Filter = MediaItemType.Audio;
        }
    }
}
