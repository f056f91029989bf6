using System;
using Microsoft.MediaCenter.UI;
using SquirrelStash.Model;

namespace SquirrelStash
{
    /// <summary>
    /// Model of the picture page: one picture, or a slide show that moves to the next picture on
    /// the application's global timer and begins again after the last.
    /// </summary>
    public class PicturePage : ModelItem
    {
        private const int SlideShowIntervalSeconds = 5;
        private Image background;
        private Playlist slideShow;
        private int slideIndex;

        public PicturePage()
        {
        }

        public PicturePage( Playlist slideShow )
        {
            this.slideShow = slideShow;
            if ( slideShow.Count > 0 )
            {
                this.Background = new Image( "file://" + slideShow[ 0 ] );
                Application.Current.StartGlobalTimer( this, SlideShowIntervalSeconds, new EventHandler( NextSlide ) );
            }
        }

        public Image Background
        {
            get
            {
                return this.background;
            }
            set
            {
                this.background = value;
                FirePropertyChanged( "Background" );
            }
        }

        private void NextSlide( object sender, EventArgs args )
        {
            this.slideIndex = ( this.slideIndex + 1 ) % this.slideShow.Count;
            this.Background = new Image( "file://" + this.slideShow[ this.slideIndex ] );
        }
    }
}
