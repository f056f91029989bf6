/*
 * Runs the Media Center add-in around an encrypted private disk. A login mounts the stash file and
 * rejects an unlicensed disk over the trial size. It then builds a MediaStore over the disk root,
 * starts watching that root for changes, and opens the gallery for the root folder. Every page
 * change hands the session a property dictionary that always holds "Application" and, depending on
 * the page, "Page" or "Controller". The last constructed instance is published through Current,
 * which the model classes use to navigate and to reach the Media Center environment. The class
 * also keeps a video playlist, a single shared timer and a helper for OK-only dialogs.
 */
using System;
using System.Collections.Generic;
using Microsoft.MediaCenter;
using Microsoft.MediaCenter.Hosting;
using Microsoft.MediaCenter.UI;
using Desaware.MachineLicense20;
using SquirrelStash.Code.PrivateDisk;
using SquirrelStash.Code.Utility;
using SquirrelStash.Controllers;
using SquirrelStash.Model;

namespace SquirrelStash
{
    public class Application : ModelItem
    {
        // Largest disk size an unlicensed copy may open
        private const int TrialSizeLimit = 1000;
        /// <summary>
        /// Set by the two-argument constructor, so it always refers to the most recently built
        /// instance; media items call navigation through it.
        /// </summary>
        private static Application current;
        /// <summary>
        /// Null when built through the parameterless constructor; several navigation and playback
        /// methods then return without doing anything.
        /// </summary>
        private HistoryOrientedPageSession session;
        private AddInHost host;
        /// <summary>
        /// Assigned only by MountStash, and reset to null when the mount fails or an unlicensed
        /// disk is too large, so it is null before a successful login.
        /// </summary>
        private PrivateDisk disk;
        private Playlist videoPlayList;
        private Microsoft.MediaCenter.UI.Timer globalTimer;
        /// <summary>
        /// Created only after a successful mount; GoToMenu and PlayPictureSlideShow dereference it,
        /// so they must follow a successful LogIn.
        /// </summary>
        private MediaStore mediaStore;
        internal ClientLicense license;
        /// <summary>
        /// Static and created lazily by the first MessageBox call, then reused for every dialog
        /// from any instance.
        /// </summary>
        private static DialogClosedCallback dialogClosedCallback;

        /// <summary>
        /// Gives an instance with no session or host, so MediaCenterEnvironment is null and the
        /// methods that check the session do nothing.
        /// </summary>
        public Application()
            : this( null, null )
        {
            InitializeLicense();
        }

        public Application( HistoryOrientedPageSession session, AddInHost host )
        {
            InitializeLicense();
            this.session = session;
            this.host = host;
            // Replaces any earlier instance as Current.
            current = this;
            this.videoPlayList = new Playlist();
        }

        /// <summary>
        /// Points the license at squirrelstash.lic in the config folder and verifies it; any
        /// exception from verification is swallowed so startup continues, and later checks read
        /// license.Licensed.
        /// </summary>
        private void InitializeLicense()
        {
            this.license = new ClientLicense( "SquirrelStash_V1" );
            this.license.LicenseFilePath = System.IO.Path.Combine( Settings.GetConfigPath(), "squirrelstash.lic" );
            try
            {
                this.license.VerifyLicense( false );
            }
            catch ( Exception )
            {
            }
        }

        /// <summary>
        /// Empty when licensed, otherwise the unlicensed message from resources.
        /// </summary>
        public string LicenseMessage
        {
            get
            {
                if ( this.license.Licensed )
                {
                    return "";
                }
                return Resources.Shell_UnlicensedMessage;
            }
        }

        /// <summary>
        /// Returns null on success or the text to show the user on failure. Only
        /// PrivateDiskException is caught; other exceptions reach the caller. On failure the disk
        /// is dismounted if it is mounted and then dropped, and errors during that cleanup are
        /// ignored so the original message is returned. Example: an unlicensed disk whose Size is
        /// 1500 exceeds the limit of 1000 and is dismounted, while a Size of exactly 1000 is
        /// accepted.
        /// </summary>
        private string MountStash( string password )
        {
            try
            {
                string stashFileName = Settings.GetStashFileName();
                if ( stashFileName == null )
                {
                    return "Stash file has not been chosen. Run Squirrel Stash Manager to choose a stash";
                }
                this.disk = new PrivateDisk( stashFileName );
                this.disk.Mount( password, 0 );
                int size = this.disk.Size;
                if ( !this.license.Licensed && size > TrialSizeLimit )
                {
                    this.disk.Dismount();
                    this.disk = null;
                    return Resources.Shell_UnlicencedStashSizeExceeded;
                }
                // Built only after the size check, so a rejected disk is never scanned or watched.
                this.mediaStore = new MediaStore( this.disk.RootDirectory, stashFileName );
                this.mediaStore.StartWatching();
            }
            catch ( PrivateDiskException ex )
            {
                try
                {
                    if ( this.disk != null )
                    {
                        if ( this.disk.IsMounted )
                        {
                            this.disk.Dismount();
                        }
                        this.disk = null;
                    }
                }
                catch
                {
                }
                return ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Dismounts only if the disk is mounted; the disk field itself is kept.
        /// </summary>
        public void Shutdown()
        {
            if ( this.Disk != null && this.Disk.IsMounted )
            {
                this.Disk.Dismount();
            }
        }

        public static Application Current
        {
            get
            {
                return current;
            }
        }

        public MediaCenterEnvironment MediaCenterEnvironment
        {
            get
            {
                if ( this.host == null )
                {
                    return null;
                }
                return this.host.MediaCenterEnvironment;
            }
        }

        public PrivateDisk Disk
        {
            get
            {
                return this.disk;
            }
        }

        public bool IsLoggedIn
        {
            get
            {
                return this.Disk != null && this.Disk.IsMounted;
            }
        }

        /// <summary>
        /// On success goes straight to the root gallery; otherwise returns the error text for the
        /// caller to display and stays on the current page.
        /// </summary>
        public string LogIn( string password )
        {
            string error = MountStash( password );
            if ( error == null )
            {
                GoToMenu();
            }
            return error;
        }

        /// <summary>
        /// Clears the global timer before asking the host to close the application; does nothing
        /// without a session.
        /// </summary>
        public void Exit()
        {
            if ( this.session == null )
            {
                return;
            }
            ClearGlobalTimer();
            this.host.ApplicationContext.CloseApplication();
        }

        /// <summary>
        /// While logged in, starts SafeSquirrel.wmv from the config folder without queueing it, so
        /// it replaces whatever is playing.
        /// </summary>
        public void ClearMedia()
        {
            if ( this.IsLoggedIn )
            {
                this.host.MediaCenterEnvironment.PlayMedia( Microsoft.MediaCenter.MediaType.Video,
                    System.IO.Path.Combine( Settings.GetConfigPath(), "SafeSquirrel.wmv" ), false );
            }
        }

        public void GoToStartPage()
        {
            GoToLogIn();
        }

        public void GoToLogIn()
        {
            Dictionary<string, object> properties = new Dictionary<string, object>();
            properties[ "Application" ] = this;
            if ( this.session != null )
            {
                this.session.GoToPage( "resx://Talnero.SquirrelStash/SquirrelStash.Resources/LogInPage", properties );
            }
        }

        public void GoToMenu()
        {
            GoToItemGallery( this.mediaStore.RootFolder );
        }

        /// <summary>
        /// Builds a new controller on every visit, so each gallery page gets its own controller
        /// over the folder; unlike GoToLogIn, there is no session check here.
        /// </summary>
        public void GoToItemGallery( MediaFolder folder )
        {
            Dictionary<string, object> properties = new Dictionary<string, object>( 2 );
            properties[ "Application" ] = this;
            properties[ "Controller" ] = new ItemGalleryController( folder );
            this.session.GoToPage( "resx://Talnero.SquirrelStash/SquirrelStash.Resources/ItemGalleryPage", properties );
        }

        /// <summary>
        /// Throws on a null page before it checks the session. It opens the same DetailsPage
        /// resource as GoToDetails.
        /// </summary>
        public void GoToModify( DetailsPage page )
        {
            if ( page == null )
            {
                throw new ArgumentNullException( "page", "Must specify the model for the modify page" );
            }
            if ( this.session == null )
            {
                return;
            }
            Dictionary<string, object> properties = new Dictionary<string, object>();
            properties[ "Page" ] = page;
            properties[ "Application" ] = this;
            this.session.GoToPage( "resx://Talnero.SquirrelStash/SquirrelStash.Resources/DetailsPage", properties );
        }

        public void GoBack()
        {
            if ( this.session == null )
            {
                return;
            }
            this.session.BackPage();
        }

        public void GoToPicture( PicturePage page )
        {
            Dictionary<string, object> properties = new Dictionary<string, object>();
            properties[ "Page" ] = page;
            properties[ "Application" ] = this;
            this.session.GoToPage( "resx://Talnero.SquirrelStash/SquirrelStash.Resources/PicturePage", properties );
        }

        public void GoToDetails( DetailsPage page )
        {
            Dictionary<string, object> properties = new Dictionary<string, object>();
            properties[ "Page" ] = page;
            properties[ "Application" ] = this;
            this.session.GoToPage( "resx://Talnero.SquirrelStash/SquirrelStash.Resources/DetailsPage", properties );
        }

        public Playlist VideoPlayList
        {
            get
            {
                return this.videoPlayList;
            }
        }

        /// <summary>
        /// Writes the queue to squirrelplaylist.wpl at the root of the mounted disk, so the
        /// playlist file lives inside the stash. It then plays that file without queueing it and
        /// switches to full screen. It goes through Current, not this.
        /// </summary>
        public void PlayVideoQueue()
        {
            if ( this.session == null )
            {
                return;
            }
            string playlistPath = System.IO.Path.Combine( Current.Disk.RootDirectory, "squirrelplaylist.wpl" );
            this.VideoPlayList.WritePlaylistToFile( playlistPath );
            Current.MediaCenterEnvironment.PlayMedia( Microsoft.MediaCenter.MediaType.Video, playlistPath, false );
            Current.MediaCenterEnvironment.MediaExperience.GoToFullScreen();
        }

        public void ClearVideoQueue()
        {
            if ( this.session == null )
            {
                return;
            }
            this.VideoPlayList.Clear();
        }

        /// <summary>
        /// Collects every picture under the root folder, including all subfolders, regardless of
        /// the gallery filter, and opens a picture page over them.
        /// </summary>
        public void PlayPictureSlideShow()
        {
            if ( this.session == null )
            {
                return;
            }
            Playlist slideShow = new Playlist();
            MediaFolder rootFolder = this.mediaStore.RootFolder;
            List<MediaFile> pictures = rootFolder.GetPictures();
            foreach ( MediaFile picture in pictures )
            {
                slideShow.AddMediaFile( picture.Path );
            }

            PicturePage page = new PicturePage( slideShow );
            Current.GoToPicture( page );
        }

        /// <summary>
        /// Expects an object array whose first element is a ThumbnailRequest. Extracts the number
        /// of images set in Settings from the video, and swallows any extraction error.
        /// </summary>
        public void GenerateVideoDetailThumbnails( object args )
        {
            object[] array = (object[]) args;
            ThumbnailRequest request = (ThumbnailRequest) array[ 0 ];
            VideoImageExtractor extractor = new VideoImageExtractor( request.FilePath );
            extractor.ImageCount = Settings.GetNumberGeneratedThumbnails();
            try
            {
                extractor.Extract();
            }
            catch ( Exception )
            {
            }
        }

        /// <summary>
        /// Same argument shape as GenerateVideoDetailThumbnails; hands the page the thumbnail file
        /// names found for the request's file.
        /// </summary>
        public void NotifyDetailThumbnailsReady( object args )
        {
            object[] array = (object[]) args;
            ThumbnailRequest request = (ThumbnailRequest) array[ 0 ];
            request.Page.ImageNames = Thumbnails.GetThumbnailFileNames( request.FilePath );
        }

        /// <summary>
        /// Defaults to a modal dialog with a 5-second timeout.
        /// </summary>
        public void MessageBox( string text, string caption )
        {
            MessageBox( text, caption, 5, true );
        }

        /// <summary>
        /// Returns silently when there is no host environment. Otherwise shows a dialog with a
        /// single OK button and the shared close callback.
        /// </summary>
        public void MessageBox( string text, string caption, int timeout, bool modal )
        {
            if ( this.MediaCenterEnvironment == null )
            {
                return;
            }
            MediaCenterEnvironment environment = this.MediaCenterEnvironment;
            object[] buttons = new object[ 1 ];
            buttons[ 0 ] = DialogButtons.Ok;
            if ( dialogClosedCallback == null )
            {
                dialogClosedCallback = new DialogClosedCallback( OnDialogClosed );
            }
            environment.Dialog( text, caption, buttons, timeout, modal, Settings.DialogIconImagePath, dialogClosedCallback );
        }

        /// <summary>
        /// Only one timer exists at a time, so starting a new one clears the old one first. The
        /// interval is given in seconds and stored in milliseconds: 30 becomes 30000.
        /// </summary>
        public void StartGlobalTimer( IModelItemOwner owner, int intervalSeconds, EventHandler tickEvent )
        {
            if ( this.globalTimer != null )
            {
                ClearGlobalTimer();
            }
            this.globalTimer = new Microsoft.MediaCenter.UI.Timer( owner );
            this.globalTimer.Interval = intervalSeconds * 1000;
            this.globalTimer.Tick += tickEvent;
            this.globalTimer.Enabled = true;
        }

        /// <summary>
        /// Stops the timer and drops the reference, so IsGlobalTimerRunning becomes false.
        /// </summary>
        public void ClearGlobalTimer()
        {
            if ( this.globalTimer != null )
            {
                this.globalTimer.Stop();
                this.globalTimer = null;
            }
        }

        public bool IsGlobalTimerRunning
        {
            get
            {
                return this.globalTimer != null && this.globalTimer.Enabled;
            }
        }

        /// <summary>
        /// The dialog result is ignored.
        /// </summary>
        private static void OnDialogClosed( DialogResult result )
        {
        }
    }
}
