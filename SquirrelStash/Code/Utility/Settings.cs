/*
 * Reads and writes the per-user settings file under the application data folder. Every getter
 * rereads the whole file, and every setter reads it, changes one key and rewrites all lines, so
 * values written by the other program are seen on the next call. Missing or unparsable values fall
 * back to defaults rather than failing.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SquirrelStash.Code.Utility
{
    /// <summary>
    /// Per-user settings shared by the add-in and the stash manager: one plain file of name=value
    /// lines in the configuration folder.
    /// </summary>
    public class Settings
    {
        private const string SettingsFileName = "settings.txt";
        private const string StashFileKey = "StashFile";
        private const string NumberGeneratedThumbnailsKey = "NumberGeneratedThumbnails";
        private const string HideStashFilesKey = "HideStashFiles";

        public const string DialogIconImagePath = "resx://Talnero.SquirrelStash/SquirrelStash.Resources/SquirrelLogoSmall";

        /// <summary>
        /// The folder of the add-in's own files (licence, clip, settings); made when missing.
        /// </summary>
        public static string GetConfigPath()
        {
            string path = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ), "SquirrelStash" );
            // CreateDirectory does nothing when the folder already exists, so every call returns a
            // folder that is present.
            Directory.CreateDirectory( path );
            return path;
        }

        /// <summary>
        /// The stash chosen in the manager, or null while none is.
        /// </summary>
        public static string GetStashFileName()
        {
            string value;
            // Setting null writes StashFile= because null concatenates as empty, and that empty
            // value reads back here as null.
            return Read().TryGetValue( StashFileKey, out value ) && value != "" ? value : null;
        }

        public static void SetStashFileName( string fileName )
        {
            Dictionary<string, string> values = Read();
            values[ StashFileKey ] = fileName;
            Write( values );
        }

        public static int GetNumberGeneratedThumbnails()
        {
            string value;
            int number;
            if ( Read().TryGetValue( NumberGeneratedThumbnailsKey, out value ) && int.TryParse( value, out number ) )
            {
                return number;
            }
            return 6;
        }

        public static bool GetHideStashFiles()
        {
            string value;
            bool hide;
            // Only a value that bool.TryParse accepts as true, such as True or true, hides the
            // files; anything else, including a missing file, gives false.
            return Read().TryGetValue( HideStashFilesKey, out value ) && bool.TryParse( value, out hide ) && hide;
        }

        private static string GetSettingsFile()
        {
            return Path.Combine( GetConfigPath(), SettingsFileName );
        }

        private static Dictionary<string, string> Read()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if ( File.Exists( GetSettingsFile() ) )
            {
                foreach ( string line in File.ReadAllLines( GetSettingsFile() ) )
                {
                    int separator = line.IndexOf( '=' );
                    // Splits at the first '=', so a value may itself contain '='; lines with no
                    // '=' or an empty name are skipped, and a repeated name keeps its last value.
                    if ( separator > 0 )
                    {
                        values[ line.Substring( 0, separator ) ] = line.Substring( separator + 1 );
                    }
                }
            }
            return values;
        }

        private static void Write( Dictionary<string, string> values )
        {
            List<string> lines = new List<string>();
            foreach ( KeyValuePair<string, string> pair in values )
            {
                lines.Add( pair.Key + "=" + pair.Value );
            }
            // Overwrites the whole file; lines that Read skipped are lost, and the line order
            // follows the dictionary's enumeration.
            File.WriteAllLines( GetSettingsFile(), lines.ToArray() );
        }
    }
}
