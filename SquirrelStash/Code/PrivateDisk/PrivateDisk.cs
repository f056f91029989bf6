using System;
using System.Windows.Forms;
using PrivateDiskDriver;

namespace SquirrelStash.Code.PrivateDisk
{
    /// <summary>
    /// Told the percentage done while a stash's image is created; returning false stops it.
    /// </summary>
    public delegate bool CreateProgressHandler( int percent );

    /// <summary>
    /// A stash: a private-disk image file that the driver mounts as a drive. Driver failures are
    /// thrown as PrivateDiskException with a message for the user.
    /// </summary>
    public class PrivateDisk
    {
        private string fileName;
        // The drive the disk is mounted at; 0 while it is not mounted.
        private int mountedDrive;
        private string rootDirectory;

        public PrivateDisk( string fileName )
        {
            this.fileName = fileName;
        }

        public string FileName
        {
            get
            {
                return this.fileName;
            }
        }

        public bool IsMounted
        {
            get
            {
                return this.mountedDrive != 0;
            }
        }

        /// <summary>
        /// The root folder of the mounted volume.
        /// </summary>
        public string RootDirectory
        {
            get
            {
                return this.rootDirectory;
            }
        }

        /// <summary>
        /// The disk's size in MB; it can be read only while the disk is mounted.
        /// </summary>
        public int Size
        {
            get
            {
                int size;
                Check( DiskImageDriver.GetImageSize( this.mountedDrive, out size ) );
                return size;
            }
        }

        /// <summary>
        /// Writes the image of size MB for the drive driveNumber, filled with random data unless
        /// quick. Returns false, leaving no image, when progress asks to stop.
        /// </summary>
        public bool Create( string password, int size, int driveNumber, bool quick, CreateProgressHandler progress )
        {
            int result = DiskImageDriver.CreateImage( this.fileName, password, size, driveNumber, quick,
                delegate( int percent ) { return progress == null || progress( percent ); } );
            if ( result == DiskImageDriver.ErrorStopped )
            {
                return false;
            }
            Check( result );
            return true;
        }

        /// <summary>
        /// Mounts the disk at driveNumber; 0 mounts it at the drive the stash was made for.
        /// </summary>
        public void Mount( string password, int driveNumber )
        {
            int drive;
            string root;
            Check( DiskImageDriver.MountImage( this.fileName, password, driveNumber, out drive, out root ) );
            this.mountedDrive = drive;
            this.rootDirectory = root;
        }

        public void Dismount()
        {
            Check( DiskImageDriver.DismountImage( this.mountedDrive ) );
            this.mountedDrive = 0;
            this.rootDirectory = null;
        }

        public void Delete( string password )
        {
            Check( DiskImageDriver.DeleteImage( this.fileName, password ) );
        }

        /// <summary>
        /// Formats the mounted volume through the shell's format dialog, owned by owner.
        /// </summary>
        public void Format( IWin32Window owner, int options )
        {
            uint result = Shell.SHFormatDrive( owner.Handle, (uint) ( this.mountedDrive - 1 ), Shell.SHFMT_ID_DEFAULT, (uint) options );
            if ( result == Shell.SHFMT_CANCEL )
            {
                throw new DriveFormatException( "The format was cancelled.", true, false );
            }
            if ( result == Shell.SHFMT_ERROR )
            {
                // The shell gives this when its dialog is closed before any format has run.
                throw new DriveFormatException( "The format dialog was closed before formatting.", false, true );
            }
            if ( result == Shell.SHFMT_NOFORMAT )
            {
                throw new DriveFormatException( "The stash's drive cannot be formatted.", false, false );
            }
        }

        private static void Check( int result )
        {
            switch ( result )
            {
                case DiskImageDriver.Success:
                    return;
                case DiskImageDriver.ErrorFileNotFound:
                    throw new PrivateDiskException( "The stash file cannot be found." );
                case DiskImageDriver.ErrorNotAnImage:
                    throw new PrivateDiskException( "The file is not a stash." );
                case DiskImageDriver.ErrorWrongPassword:
                    throw new PrivateDiskException( "The password is not correct." );
                case DiskImageDriver.ErrorDriveInUse:
                    throw new PrivateDiskException( "The stash's drive is already in use." );
                case DiskImageDriver.ErrorNotMounted:
                    throw new PrivateDiskException( "The stash is not open." );
                default:
                    throw new PrivateDiskException( "The stash file cannot be written." );
            }
        }
    }
}
