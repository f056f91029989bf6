/*
 * Tells apart the ways PrivateDisk.Format can fail: a cancel by the user, a dialog closed before
 * any format ran, or, when both flags are false, a drive that cannot be formatted.
 */
using System;

namespace SquirrelStash.Code.PrivateDisk
{
    /// <summary>
    /// The shell's format of a mounted stash did not complete.
    /// </summary>
    public class DriveFormatException : Exception
    {
        private bool isCancelledByUser;
        /// <summary>
        /// Set only for the shell's error result, which Format treats as a dialog closed before
        /// formatting.
        /// </summary>
        private bool isUserClosedBeforeFormat;

        public DriveFormatException( string message, bool isCancelledByUser, bool isUserClosedBeforeFormat )
            : base( message )
        {
            this.isCancelledByUser = isCancelledByUser;
            this.isUserClosedBeforeFormat = isUserClosedBeforeFormat;
        }

        public bool IsCancelledByUser
        {
            get
            {
                return this.isCancelledByUser;
            }
        }

        public bool IsUserClosedBeforeFormat
        {
            get
            {
                return this.isUserClosedBeforeFormat;
            }
        }
    }
}
