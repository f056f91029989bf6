using System;
using System.IO;
using SquirrelStash.Model;

namespace SquirrelStash.Code.Utility
{
    /// <summary>
    /// Path helpers for the media store. A folder's key has no trailing separator, so the folder
    /// part of a file's path is its folder's key.
    /// </summary>
    public class PathRoutines
    {
        private static readonly string[] VideoExtensions = { ".wmv", ".avi", ".mpg", ".mpeg", ".mp4", ".m4v", ".mov", ".mkv", ".asf", ".dvr-ms" };
        private static readonly string[] PictureExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".tif", ".tiff" };
        private static readonly string[] AudioExtensions = { ".mp3", ".wma", ".wav", ".m4a", ".aac", ".mid" };

        /// <summary>
        /// The last component of the path, also when it ends with a separator.
        /// </summary>
        public static string NameFromPath( string path )
        {
            return Path.GetFileName( RemoveLastSlash( path ) );
        }

        public static string RemoveLastSlash( string path )
        {
            if ( path.Length > 1 && ( path.EndsWith( Path.DirectorySeparatorChar.ToString() ) || path.EndsWith( Path.AltDirectorySeparatorChar.ToString() ) ) )
            {
                return path.Substring( 0, path.Length - 1 );
            }
            return path;
        }

        /// <summary>
        /// The folder that holds the path, without a trailing separator.
        /// </summary>
        public static string RemoveLastPathComponent( string path )
        {
            return RemoveLastSlash( Path.GetDirectoryName( RemoveLastSlash( path ) ) );
        }

        /// <summary>
        /// Null for a folder that doesn't exist.
        /// </summary>
        public static DirectoryInfo GetDirectoryInfo( string path )
        {
            return Directory.Exists( path ) ? new DirectoryInfo( path ) : null;
        }

        public static MediaItemType TypeFromPath( string path )
        {
            string extension = Path.GetExtension( path ).ToLowerInvariant();
            if ( Array.IndexOf( VideoExtensions, extension ) >= 0 )
            {
                return MediaItemType.Video;
            }
            if ( Array.IndexOf( PictureExtensions, extension ) >= 0 )
            {
                return MediaItemType.Picture;
            }
            if ( Array.IndexOf( AudioExtensions, extension ) >= 0 )
            {
                return MediaItemType.Audio;
            }
            return MediaItemType.Unknown;
        }
    }
}
