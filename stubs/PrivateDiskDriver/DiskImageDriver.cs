// Stand-in for the private-disk driver, a device that keeps a disk image in a file and mounts
// it as a drive; the device can't be had here. The image file has the requested size and starts
// with a header that holds what mounting checks (a password check value, the size and the drive).
// A mounted volume is a folder kept beside the image. Nothing is encrypted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PrivateDiskDriver
{
    /// <summary>
    /// Told the percentage done while an image is written; returning false stops the creation.
    /// </summary>
    public delegate bool ImageProgressCallback( int percent );

    public static class DiskImageDriver
    {
        public const int Success = 0;
        public const int ErrorFileNotFound = 1;
        public const int ErrorNotAnImage = 2;
        public const int ErrorWrongPassword = 3;
        public const int ErrorDriveInUse = 4;
        public const int ErrorNotMounted = 5;
        public const int ErrorStopped = 6;
        public const int ErrorAccess = 7;

        private const int MegaByte = 1024 * 1024;
        private static readonly byte[] Magic = Encoding.ASCII.GetBytes( "PDIMAGE1" );
        // Mounted drive number (1 is A:) to the full path of its image.
        private static Dictionary<int, string> mounted = new Dictionary<int, string>();

        private class Header
        {
            public int Size;
            public int Drive;
            public byte[] Salt;
            public byte[] Check;
        }

        public static int CreateImage( string fileName, string password, int size, int driveNumber, bool quick, ImageProgressCallback progress )
        {
            byte[] salt = new byte[ 16 ];
            new RNGCryptoServiceProvider().GetBytes( salt );
            bool created = false;
            try
            {
                using ( FileStream stream = new FileStream( fileName, FileMode.CreateNew ) )
                {
                    created = true;
                    BinaryWriter writer = new BinaryWriter( stream );
                    writer.Write( Magic );
                    writer.Write( size );
                    writer.Write( driveNumber );
                    writer.Write( salt );
                    writer.Write( PasswordCheck( salt, password ) );
                    writer.Flush();
                    long length = (long) size * MegaByte;
                    if ( quick )
                    {
                        stream.SetLength( length );
                    }
                    else
                    {
                        Random random = new Random();
                        byte[] block = new byte[ MegaByte ];
                        while ( stream.Position < length )
                        {
                            random.NextBytes( block );
                            stream.Write( block, 0, (int) Math.Min( block.Length, length - stream.Position ) );
                            if ( progress != null && !progress( (int) ( stream.Position * 100 / length ) ) )
                            {
                                stream.Close();
                                File.Delete( fileName );
                                return ErrorStopped;
                            }
                        }
                    }
                }
            }
            catch ( Exception ex ) when ( ex is IOException || ex is UnauthorizedAccessException )
            {
                // A part-written image is not left behind.
                if ( created )
                {
                    File.Delete( fileName );
                }
                return ErrorAccess;
            }
            if ( progress != null )
            {
                progress( 100 );
            }
            return Success;
        }

        /// <summary>
        /// Mounts the image at driveNumber, or at the drive it was made for when that is 0.
        /// </summary>
        public static int MountImage( string fileName, string password, int driveNumber, out int mountedDrive, out string rootDirectory )
        {
            mountedDrive = 0;
            rootDirectory = null;
            Header header;
            int result = ReadHeader( fileName, password, out header );
            if ( result != Success )
            {
                return result;
            }
            int drive = driveNumber == 0 ? header.Drive : driveNumber;
            lock ( mounted )
            {
                if ( mounted.ContainsKey( drive ) )
                {
                    return ErrorDriveInUse;
                }
                mounted[ drive ] = Path.GetFullPath( fileName );
            }
            mountedDrive = drive;
            rootDirectory = Directory.CreateDirectory( VolumePath( fileName ) ).FullName;
            return Success;
        }

        public static int DismountImage( int driveNumber )
        {
            lock ( mounted )
            {
                return mounted.Remove( driveNumber ) ? Success : ErrorNotMounted;
            }
        }

        /// <summary>
        /// The size in MB of the image mounted at driveNumber.
        /// </summary>
        public static int GetImageSize( int driveNumber, out int size )
        {
            size = 0;
            string fileName;
            lock ( mounted )
            {
                if ( !mounted.TryGetValue( driveNumber, out fileName ) )
                {
                    return ErrorNotMounted;
                }
            }
            Header header;
            int result = ReadHeader( fileName, out header );
            size = header == null ? 0 : header.Size;
            return result;
        }

        public static int DeleteImage( string fileName, string password )
        {
            Header header;
            int result = ReadHeader( fileName, password, out header );
            if ( result != Success )
            {
                return result;
            }
            lock ( mounted )
            {
                if ( mounted.ContainsValue( Path.GetFullPath( fileName ) ) )
                {
                    return ErrorDriveInUse;
                }
            }
            File.Delete( fileName );
            if ( Directory.Exists( VolumePath( fileName ) ) )
            {
                Directory.Delete( VolumePath( fileName ), true );
            }
            return Success;
        }

        /// <summary>
        /// The volume folder of the image mounted at driveNumber, null when none is.
        /// </summary>
        internal static string MountedVolume( int driveNumber )
        {
            lock ( mounted )
            {
                string fileName;
                return mounted.TryGetValue( driveNumber, out fileName ) ? VolumePath( fileName ) : null;
            }
        }

        private static string VolumePath( string fileName )
        {
            return Path.GetFullPath( fileName ) + ".volume";
        }

        /// <summary>
        /// Reads the image's header and checks the password against it.
        /// </summary>
        private static int ReadHeader( string fileName, string password, out Header header )
        {
            int result = ReadHeader( fileName, out header );
            if ( result == Success && !Equal( header.Check, PasswordCheck( header.Salt, password ) ) )
            {
                return ErrorWrongPassword;
            }
            return result;
        }

        private static int ReadHeader( string fileName, out Header header )
        {
            header = null;
            if ( !File.Exists( fileName ) )
            {
                return ErrorFileNotFound;
            }
            try
            {
                using ( BinaryReader reader = new BinaryReader( File.OpenRead( fileName ) ) )
                {
                    if ( !Equal( reader.ReadBytes( Magic.Length ), Magic ) )
                    {
                        return ErrorNotAnImage;
                    }
                    header = new Header();
                    header.Size = reader.ReadInt32();
                    header.Drive = reader.ReadInt32();
                    header.Salt = reader.ReadBytes( 16 );
                    header.Check = reader.ReadBytes( 32 );
                }
            }
            catch ( EndOfStreamException )
            {
                return ErrorNotAnImage;
            }
            catch ( IOException )
            {
                return ErrorAccess;
            }
            return Success;
        }

        private static byte[] PasswordCheck( byte[] salt, string password )
        {
            byte[] passwordBytes = Encoding.UTF8.GetBytes( password ?? "" );
            byte[] data = new byte[ salt.Length + passwordBytes.Length ];
            salt.CopyTo( data, 0 );
            passwordBytes.CopyTo( data, salt.Length );
            using ( SHA256 sha = SHA256.Create() )
            {
                return sha.ComputeHash( data );
            }
        }

        private static bool Equal( byte[] a, byte[] b )
        {
            if ( a.Length != b.Length )
            {
                return false;
            }
            for ( int i = 0; i < a.Length; i++ )
            {
                if ( a[ i ] != b[ i ] )
                {
                    return false;
                }
            }
            return true;
        }
    }
}
