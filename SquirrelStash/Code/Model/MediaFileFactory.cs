/*
 * Maps a media type to its file subclass; any other type, such as Unknown, yields null, so callers
 * must skip Unknown first, as MediaStore does.
 */
using SquirrelStash.Model;

namespace SquirrelStash.Code.Model
{
    public class MediaFileFactory
    {
        public static MediaFile Create(MediaStore store, MediaFolder parent, string path, MediaItemType type)
        {
            switch (type)
            {
                case MediaItemType.Video:
                    return new VideoMediaFile(store, parent, path, type);
                case MediaItemType.Picture:
                    return new PictureMediaFile(store, parent, path, type);
                case MediaItemType.Audio:
                    return new AudioMediaFile(store, parent, path, type);
            }
            return null;
        }
    }
}
