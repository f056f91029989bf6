using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace SquirrelStash.Code.Utility
{
    /// <summary>
    /// Writes ImageCount frames, spread over the video, into its ss_images folder, through the
    /// ffmpeg program. A failure throws.
    /// </summary>
    public class VideoImageExtractor
    {
        private string path;
        private int imageCount = 1;

        public VideoImageExtractor( string path )
        {
            this.path = path;
        }

        public int ImageCount
        {
            get
            {
                return this.imageCount;
            }
            set
            {
                this.imageCount = value;
            }
        }

        public void Extract()
        {
            double duration = double.Parse( Run( "ffprobe", "-v error -show_entries format=duration -of csv=p=0 \"" + this.path + "\"" ).Trim(), CultureInfo.InvariantCulture );
            Directory.CreateDirectory( Thumbnails.GetImageFolder( this.path ) );
            for ( int i = 0; i < this.imageCount; i++ )
            {
                // Each frame is taken from the start of its share of the video, so even the last
                // one lies before the end of a short video.
                double position = duration * i / this.imageCount;
                Run( "ffmpeg", "-v error -y -ss " + position.ToString( "0.###", CultureInfo.InvariantCulture ) + " -i \"" + this.path
                    + "\" -frames:v 1 \"" + Thumbnails.GetThumbnailFileName( this.path, i ) + "\"" );
            }
        }

        private static string Run( string program, string arguments )
        {
            ProcessStartInfo startInfo = new ProcessStartInfo( program, arguments );
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            using ( Process process = Process.Start( startInfo ) )
            {
                string output = process.StandardOutput.ReadToEnd();
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if ( process.ExitCode != 0 )
                {
                    throw new InvalidOperationException( program + " failed: " + error );
                }
                return output;
            }
        }
    }
}
