namespace SquirrelStash.Model
{
    /// <summary>
    /// The kinds of media in a stash. Unknown is also the filter that shows everything.
    /// </summary>
    public enum MediaItemType
    {
        Unknown,
        Video,
        Picture,
        Audio
    }
}
