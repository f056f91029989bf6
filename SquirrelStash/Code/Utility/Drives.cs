/*
 * Lists the drive letters that no logical drive is using, and converts a letter to the driver's
 * 1-based drive number.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SquirrelStash.Code.Utility
{
    /// <summary>
    /// Drive letters as "S:". Drive numbers start at 1 for A:, so 0 can mean the stash's own drive.
    /// </summary>
    public class Drives
    {
        public static List<string> GetAvailableDriveLetters()
        {
            List<string> used = new List<string>();
            foreach ( string drive in Directory.GetLogicalDrives() )
            {
                // GetLogicalDrives gives roots such as c:\; the first two characters, upper-cased,
                // become C: so they match the candidate letters.
                used.Add( drive.Substring( 0, Math.Min( 2, drive.Length ) ).ToUpperInvariant() );
            }
            List<string> letters = new List<string>();
            for ( char letter = 'A'; letter <= 'Z'; letter++ )
            {
                if ( !used.Contains( letter + ":" ) )
                {
                    letters.Add( letter + ":" );
                }
            }
            return letters;
        }

        public static int DriveLetterToNumber( string driveLetter )
        {
            // Only the first character counts, and the string must not be empty: d: gives 'D' -
            // 'A' + 1 = 4.
            return char.ToUpperInvariant( driveLetter[ 0 ] ) - 'A' + 1;
        }
    }
}
