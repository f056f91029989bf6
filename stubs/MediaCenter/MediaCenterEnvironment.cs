// Stand-in for Windows Media Center (the host program, not rebuilt): the media and
// dialog services an add-in asks for. They print what was asked and remember it.
using System;

namespace Microsoft.MediaCenter
{
    public enum MediaType
    {
        Audio,
        Video
    }

    public enum DialogButtons
    {
        Ok
    }

    public enum DialogResult
    {
        Ok
    }

    public delegate void DialogClosedCallback(DialogResult result);

    public class MediaCenterEnvironment
    {
        public MediaExperience MediaExperience { get; } = new MediaExperience();

        public MediaType LastMediaType { get; private set; }

        public object LastMedia { get; private set; }

        public string LastDialogText { get; private set; }

        public string LastDialogCaption { get; private set; }

        public bool PlayMedia(MediaType mediaType, object media, bool addToQueue)
        {
            this.LastMediaType = mediaType;
            this.LastMedia = media;
            Console.WriteLine("PlayMedia " + mediaType + " " + media);
            return true;
        }

        // Shows the dialog as one line; the user always presses Ok at once.
        public void Dialog(string text, string caption, object[] buttons, int timeout, bool isModal, string imagePath, DialogClosedCallback callback)
        {
            this.LastDialogText = text;
            this.LastDialogCaption = caption;
            Console.WriteLine("Dialog \"" + caption + "\": " + text);
            if (callback != null)
            {
                callback(DialogResult.Ok);
            }
        }
    }

    public class MediaExperience
    {
        public bool IsFullScreen { get; private set; }

        public void GoToFullScreen()
        {
            this.IsFullScreen = true;
            Console.WriteLine("GoToFullScreen");
        }
    }
}
