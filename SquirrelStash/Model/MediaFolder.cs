/*
 * Folder node of the media tree. It keeps every child in one list and a VirtualList of the
 * children that match Filter, which the gallery displays. The VirtualList calls back for slow data
 * so that each item completes its thumbnail only when the UI asks for it. Adding a file sets the
 * matching has-type flag on this folder and all its ancestors. Nothing shown here clears those
 * flags again. FullPathName is built from the parent's FullPathName, so a parent must exist before
 * its children are constructed.
 */
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using Microsoft.MediaCenter;
using Microsoft.MediaCenter.UI;
using Microsoft.MediaCenter.Hosting;
using Microsoft.MediaCenter.Extensibility;
using SquirrelStash.Code.Utility;

namespace SquirrelStash.Model
{
    public class MediaFolder : MediaItem
    {
        /// <summary>
        /// Shared by all folders and loaded once from resources.
        /// </summary>
        private static Image defaultThumbnailImage = 
            new Image("resx://Talnero.SquirrelStash/SquirrelStash.Resources/FolderImage");
        private string fullPathName;
        /// <summary>
        /// Holds every child item regardless of the filter; despite its name, it is a list, not a
        /// keyed map.
        /// </summary>
        private IList identifiers;
        private VirtualList filteredItems;
        /// <summary>
        /// These flags are only ever set to true, by UpdateFolderTypes; removing items leaves them
        /// as they are.
        /// </summary>
        private bool hasVideos = false;
        private bool hasPictures = false;
        private bool hasAudio = false;
        private MediaItemType filter = MediaItemType.Unknown;

        public MediaFolder( MediaStore store, MediaFolder parent, string path ) 
            : base( store, parent, path )
        {
            // Runs before the lists exist and reads only the parent and the store.
            UpdateValues();

            this.identifiers = new ArrayList();
            this.filteredItems = new VirtualList();
            // Turning on slow data requests lets GetThumbnails_RequestSlowData load thumbnails on
            // demand instead of for every item up front.
            this.filteredItems.EnableSlowDataRequests = true;
            this.filteredItems.RequestSlowDataHandler = new RequestSlowDataHandler( GetThumbnails_RequestSlowData );
        }

        #region MediaItem Members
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
                this.ThumbnailImage = MediaFolder.defaultThumbnailImage;
            }
        }

        /// <summary>
        /// A folder matches a type when a file of that type was ever added at or below it. Unknown
        /// and any other value match, so folders always appear under the show-all filter.
        /// </summary>
        public override bool IsMediaItemType( MediaItemType mediaItemType )
        {
            switch ( mediaItemType )
            {
                case MediaItemType.Video:
                    return this.HasVideos;
                case MediaItemType.Picture:
                    return this.HasPictures;
                case MediaItemType.Audio:
                    return this.HasAudio;
                default:
                    return true;
            }
        }

        #endregion

        #region Public Properties

        public VirtualList FilteredItems
        {
            get
            {
                return this.filteredItems;
            }
        }

        public IList Items
        {
            get
            {
                return this.identifiers;
            }
        }

        /// <summary>
        /// Setting the filter rebuilds the visible list before notifying listeners, so bindings see
        /// the new contents.
        /// </summary>
        public MediaItemType Filter
        {
            get
            {
                return this.filter;
            }
            set
            {
                this.filter = value;

                UpdateFilteredItems();

                FirePropertyChanged( "Filter" );
            }
        }

        #endregion

        #region MediaFolder Methods

        public void AddItem( MediaItem item )
        {
            AddItemLocal( item );
        }

        /// <summary>
        /// Adds the item to the full list, updates the type flags (which walk up to the root), then
        /// appends it to the visible list if it passes the filter. Example: with the filter set to
        /// Picture, adding a video sets HasVideos but keeps the video out of FilteredItems. New
        /// items go to the end, so the visible order is insertion order.
        /// </summary>
        private void AddItemLocal(MediaItem item)
        {
            lock (this.identifiers)
            {
                this.identifiers.Add(item);
            }

            MediaFile file = item as MediaFile;
            if (file != null)
            {
                UpdateFolderTypes(file.MediaType);
            }

            lock (this.filteredItems)
            {
                // Refilter the list
                if (this.Filter == MediaItemType.Unknown ||
                    item.IsMediaItemType(this.Filter))
                {
                    this.filteredItems.Add(item);
                }
                FirePropertyChanged("Count");
            }
        }

        public void RemoveItem( MediaItem item )
        {
            RemoveItemLocal( item );
        }

        /// <summary>
        /// Removes the item from both lists; the type flags are not recomputed.
        /// </summary>
        private void RemoveItemLocal(MediaItem item)
        {
            lock (this.identifiers)
            {
                this.identifiers.Remove(item);
            }

            lock (this.filteredItems)
            {
                if (this.filteredItems.Contains(item))
                {
                    this.filteredItems.Remove(item);
                }
                FirePropertyChanged("Count");
            }
        }

        public bool HasVideos
        {
            get
            {
                return this.hasVideos;
            }
            set
            {
                this.hasVideos = value;
                FirePropertyChanged("HasVideos");
            }
        }

        public bool HasPictures
        {
            get
            {
                return this.hasPictures;
            }
            set
            {
                this.hasPictures = value;
                FirePropertyChanged("HasPictures");
            }
        }

        public bool HasAudio
        {
            get
            {
                return this.hasAudio;
            }
            set
            {
                this.hasAudio = value;
                FirePropertyChanged("HasAudio");
            }
        }

        /// <summary>
        /// Recurses up the parent chain. Example: a picture added in root/a/b sets HasPictures on
        /// b, a and root. Unknown sets no flag but still walks up.
        /// </summary>
        internal void UpdateFolderTypes( MediaItemType fileType )
        {
            switch ( fileType )
            {
                case MediaItemType.Video:
                    this.HasVideos = true;
                    break;
                case MediaItemType.Picture:
                    this.HasPictures = true;
                    break;
                case MediaItemType.Audio:
                    this.HasAudio = true;
                    break;
            }
            if ( this.ParentFolder != null )
            {
                this.ParentFolder.UpdateFolderTypes( fileType );
            }
        }

        #region Utility Methods

        public string FullPathName
        {
            get
            {
                return this.fullPathName;
            }
            set
            {
                this.fullPathName = value;
                FirePropertyChanged( "FullPathName" );
            }
        }

        #region ModelItem Overrides
        public override string ToString()
        {
            StringBuilder result = new StringBuilder( base.ToString() );
            result.Append( "{Name=" );
            result.Append( this.Name );
            result.Append( ",HasVideos=" );
            result.Append( this.HasVideos );
            result.Append( ",HasPictures=" );
            result.Append( this.HasPictures );
            result.Append( ",HasAudio=" );
            result.Append( this.HasAudio );
            result.Append( ",Items=" );
            result.Append( this.identifiers.Count );
            result.Append( "}" );
            return result.ToString();
        }
        #endregion

        /// <summary>
        /// Selects the directory
        /// </summary>
        protected override void SelectItem( object sender, EventArgs args )
        {
            // Opens a new gallery page for this folder through Current.
            Application.Current.GoToItemGallery( this );
        }
        #endregion

        public override void Remove()
        {
            RemoveLocal();
        }

        private void RemoveLocal()
        {
            lock (this.identifiers)
            {
                // Iterates over a copy because each child's Remove calls back into RemoveItem on
                // this folder, which changes the list. The lock is reentrant on the same thread.
                foreach (MediaItem item in new ArrayList(this.identifiers))
                {
                    item.Remove();
                }
            }
            // After the children are gone, the folder detaches itself from its parent.
            this.ParentFolder.RemoveItem(this);
        }

        public override void Rename( string oldPath, string newPath )
        {
            RenameLocal(oldPath, newPath);
        }

        /// <summary>
        /// Clears the thumbnail without rebuilding it; the parent then removes and re-adds this
        /// folder so its visible entry is refreshed.
        /// </summary>
        public void RenameLocal(string oldPath, string newPath)
        {
            this.Path = newPath;
            this.Name = PathRoutines.NameFromPath(newPath);

            // Recomputes this folder's own full path; the store renames the items below it.
            UpdateValues();
            
            ThumbnailImage = null;
            if ( this.ParentFolder != null )
            {
                this.ParentFolder.RenameChild( this, oldPath );
            }
        }

        public void RenameChild(MediaItem item, string oldPath)
        {
            RenameChildLocal(item, oldPath);
        }

        /// <summary>
        /// Removing and re-adding refreshes the item's place in the visible list and re-applies
        /// type flags; the item moves to the end of both lists.
        /// </summary>
        public void RenameChildLocal(MediaItem item, string oldPath)
        {
            lock (this.identifiers)
            {
                RemoveItem(item);
                AddItem(item);
            }
        }

        /// <summary>
        /// A root folder starts with the store description, a child with its parent's full name.
        /// Example: description D, root folder Movies and child Kids give "D: Movies" and "D:
        /// Movies / Kids".
        /// </summary>
        private void UpdateValues()
        {
            StringBuilder fullPathBuf = new StringBuilder();
            if ( this.ParentFolder == null )
            {
                fullPathBuf.Append(this.MediaStore.Description);
                fullPathBuf.Append(": ");
            }
            else
            {
                fullPathBuf.Append( this.ParentFolder.FullPathName );
                fullPathBuf.Append( " / " );
            }
            fullPathBuf.Append( PathRoutines.NameFromPath( this.Path ) );

            this.FullPathName = fullPathBuf.ToString();
        }

        /// <summary>
        /// Rebuilds the visible list from scratch in the order of the full list, applying the same
        /// test as AddItemLocal.
        /// </summary>
        private void UpdateFilteredItems()
        {
            lock (this.filteredItems)
            {
                this.filteredItems.Clear();
                foreach (MediaItem item in this.identifiers)
                {
                    if (this.Filter == MediaItemType.Unknown ||
                        item.IsMediaItemType(this.Filter))
                    {
                        this.filteredItems.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first: files are taken in list order, and each subfolder's pictures are inserted
        /// where that subfolder sits. The MediaFile check comes first because folders also report
        /// matching a type.
        /// </summary>
        public List<MediaFile> GetPictures()
        {
            List<MediaFile> pictures = new List<MediaFile>();
            
            foreach (MediaItem item in this.identifiers)
            {
                if (item is MediaFile && item.IsMediaItemType(MediaItemType.Picture))
                {
                    pictures.Add((MediaFile)item);
                }

                else if (item is MediaFolder)
                {
                    pictures.AddRange(((MediaFolder)item).GetPictures());
                }
            }
            return pictures;
        }

        #endregion

        #region Response Methods
        /// <summary>
        /// Called by the VirtualList with the index of an item the UI needs; it fills in that
        /// item's thumbnail.
        /// </summary>
        private void GetThumbnails_RequestSlowData( VirtualList list, int index )
        {
            MediaItem item = (MediaItem) list[ index ];
            item.CompleteVisuals();
        }
        #endregion
    }
}
