/*
 * Builds the path for one generated image and lists the existing images in index order, both
 * derived from the video's folder and file name.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SquirrelStash.Code.Utility
{
    /// <summary>
    /// A video's generated images are kept in the ss_images folder beside it, named after the
    /// video and numbered in order.
    /// </summary>
    public class Thumbnails
    {
        public const string ImageFolderName = "ss_images";

        public static string GetThumbnailFileName( string videoPath, int index )
        {
            // The index is zero-padded to three digits: D:\v\clip.wmv with index 7 gives
            // D:\v\ss_images\clip.wmv.007.jpg.
            return Path.Combine( GetImageFolder( videoPath ), Path.GetFileName( videoPath ) + "." + index.ToString( "D3" ) + ".jpg" );
        }

        public static List<string> GetThumbnailFileNames( string videoPath )
        {
            List<string> fileNames = new List<string>();
            if ( Directory.Exists( GetImageFolder( videoPath ) ) )
            {
                fileNames.AddRange( Directory.GetFiles( GetImageFolder( videoPath ), Path.GetFileName( videoPath ) + ".???.jpg" ) );
                // An ordinal sort of the zero-padded numbers gives index order, e.g. .002 before
                // .010; a missing folder gives an empty list.
                fileNames.Sort( StringComparer.Ordinal );
            }
            return fileNames;
        }

        public static string GetImageFolder( string videoPath )
        {
            return Path.Combine( Path.GetDirectoryName( videoPath ), ImageFolderName );
        }
    }
}
