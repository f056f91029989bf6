namespace SquirrelStash
{
    /// <summary>
    /// Asks for the images of the video at FilePath, to be shown on Page when they are ready.
    /// </summary>
    public class ThumbnailRequest
    {
        private string filePath;
        private DetailsPage page;

        public ThumbnailRequest( string filePath, DetailsPage page )
        {
            this.filePath = filePath;
            this.page = page;
        }

        public string FilePath
        {
            get
            {
                return this.filePath;
            }
        }

        public DetailsPage Page
        {
            get
            {
                return this.page;
            }
        }
    }
}
