using System;
using System.Collections.Generic;

namespace SquirrelStash.Model
{
    class MediaItemComparer : IComparer<MediaItem>
    {
        #region IComparer<MediaItem> Members

        /// <summary>
        /// Folders sort before everything else; items of the same kind fall back to an
        /// ordinal-culture name comparison. Name must be non-null on x.
        /// </summary>
        public int Compare(MediaItem x, MediaItem y)
        {
            // the comparrison is based entirely on the item type, since we
            // have no other way to force sorting of our lists.  we know what
            // invariants are in the lists we're sorting so we are safe in
            // this case

            if (x is MediaFolder && !(y is MediaFolder))
                return -1;

            // Symmetric with the check above so Compare(a,b) equals -Compare(b,a).
            if (!(x is MediaFolder) && y is MediaFolder)
                return 1;

            // now compare the names, since we know we're dealing with
            // two items of the same type

            return x.Name.CompareTo(y.Name);
        }

        #endregion
    }
}
