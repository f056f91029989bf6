/*
 * Base for typed media files. It keeps the file's type, answers type queries, detaches itself from
 * its parent folder on removal, and on rename updates its path and name and then rebuilds its
 * thumbnail.
 */
using System.Text;
using SquirrelStash.Code.Utility;

namespace SquirrelStash.Model
{
    public abstract class MediaFile : MediaItem
    {
        private MediaItemType mediaType;

        public MediaFile( MediaStore store, MediaFolder parent, string path, MediaItemType type )
            : base( store, parent, path )
        {
            this.mediaType = type;
        }

        public override bool IsMediaItemType( MediaItemType mediaItemType )
        {
            // Unknown matches every file, which is how the show-all filter keeps files in the
            // gallery.
            return mediaItemType == MediaItemType.Unknown || this.MediaType == mediaItemType;
        }

        public MediaItemType MediaType
        {
            get
            {
                return this.mediaType;
            }
            set
            {
                this.mediaType = value;
                FirePropertyChanged( "MediaType" );
            }
        }

        public override string ToString()
        {
            StringBuilder result = new StringBuilder( base.ToString() );
            result.Append( "{Name=" );
            result.Append( this.Name );
            result.Append( ",MediaType=" );
            result.Append( this.MediaType );
            result.Append( '}' );
            return result.ToString();
        }

        public override void Remove()
        {
            this.ParentFolder.RemoveItem( this );
        }

        /// <summary>
        /// Clearing the thumbnail before CompleteVisuals lets the subclass build a new one; for a
        /// picture, that is a file URI for the new path.
        /// </summary>
        public override void Rename( string oldPath, string newPath )
        {
            this.Path = newPath;
            this.Name = PathRoutines.NameFromPath( newPath );
            this.ThumbnailImage = null;
            CompleteVisuals();
        }
    }
}
