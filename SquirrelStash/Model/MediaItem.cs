/*
 * Base of every node in the media tree, holding its store, parent folder, name, path and
 * thumbnail. Setters for name, path and thumbnail fire property-change notifications for UI
 * binding; the parent setter does not. Subclasses supply type matching, thumbnail completion,
 * removal, renaming and what selection does. Selection is exposed as a single lazily created
 * Command that calls SelectItem.
 */
using System;
using Microsoft.MediaCenter.UI;
using SquirrelStash.Code.Utility;

namespace SquirrelStash.Model
{
    public abstract class MediaItem : ModelItem
    {
        private MediaStore mediaStore;
        private MediaFolder parentFolder;
        private string name;
        private string path;
        private Command selectItemCommand;
        /// <summary>
        /// Null until CompleteVisuals fills it in.
        /// </summary>
        private Image thumbnailImage;

        public abstract bool IsGeneratingImages
        {
            get;
            set;
        }

        public abstract bool IsMediaItemType( MediaItemType mediaItemType );

        public abstract void CompleteVisuals();

        public abstract void Remove();

        public abstract void Rename( string oldPath, string newPath );

        protected abstract void SelectItem( object sender, EventArgs args );

        /// <summary>
        /// The name is derived from the path only here; renames must set both Path and Name.
        /// </summary>
        public MediaItem( MediaStore store, MediaFolder parent, string path )
        {
            this.mediaStore = store;
            this.parentFolder = parent;
            this.name = PathRoutines.NameFromPath( path );
            this.path = path;
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                FirePropertyChanged( "Name" );
            }
        }

        public string Path
        {
            get
            {
                return this.path;
            }
            set
            {
                this.path = value;
                FirePropertyChanged( "Path" );
            }
        }

        public Image ThumbnailImage
        {
            get
            {
                return this.thumbnailImage;
            }
            set
            {
                this.thumbnailImage = value;
                FirePropertyChanged( "ThumbnailImage" );
            }
        }

        public MediaStore MediaStore
        {
            get
            {
                return this.mediaStore;
            }
        }

        public MediaFolder ParentFolder
        {
            get
            {
                return this.parentFolder;
            }
            set
            {
                this.parentFolder = value;
            }
        }

        /// <summary>
        /// Created on first read and reused afterwards, so the UI always binds to the same command.
        /// </summary>
        public Command SelectItemCommand
        {
            get
            {
                if ( this.selectItemCommand == null )
                {
                    this.selectItemCommand = new Command( this, new EventHandler( SelectItem ) );
                }
                return this.selectItemCommand;
            }
        }
    }
}
