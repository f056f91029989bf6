// Stand-in for the Windows shell's format call (SHFormatDrive in shell32), a host dialog that
// can't be had here. It shows no dialog: it formats a drive that the private-disk stand-in has
// mounted by emptying its volume folder, and answers as the shell does.
using System;
using System.IO;

namespace PrivateDiskDriver
{
    public static class Shell
    {
        public const uint SHFMT_ID_DEFAULT = 0xFFFF;
        public const uint SHFMT_ERROR = 0xFFFFFFFF;
        public const uint SHFMT_CANCEL = 0xFFFFFFFE;
        public const uint SHFMT_NOFORMAT = 0xFFFFFFFD;

        /// <summary>
        /// drive is 0 for A:. Returns the format ID on success, else one of the SHFMT_ results.
        /// </summary>
        public static uint SHFormatDrive( IntPtr hwnd, uint drive, uint fmtID, uint options )
        {
            string volume = DiskImageDriver.MountedVolume( (int) drive + 1 );
            if ( volume == null )
            {
                return SHFMT_NOFORMAT;
            }
            DirectoryInfo root = Directory.CreateDirectory( volume );
            foreach ( FileSystemInfo entry in root.GetFileSystemInfos() )
            {
                if ( entry is DirectoryInfo )
                {
                    ( (DirectoryInfo) entry ).Delete( true );
                }
                else
                {
                    entry.Delete();
                }
            }
            return fmtID;
        }
    }
}
