using System;

namespace SquirrelStash.Code.PrivateDisk
{
    /// <summary>
    /// A failure of the private-disk driver; its message is fit to show to the user.
    /// </summary>
    public class PrivateDiskException : Exception
    {
        public PrivateDiskException( string message )
            : base( message )
        {
        }
    }
}
