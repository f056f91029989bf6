/*
 * Holds what a details page shows and raises PropertyChanged with the property's name only when
 * Title or ImageNames is assigned; Commands has no setter, so it never raises a change.
 */
using System.Collections;
using System.Collections.Generic;
using Microsoft.MediaCenter.UI;

namespace SquirrelStash
{
    /// <summary>
    /// Model of the details page: a title, the item's images and the commands offered for it.
    /// </summary>
    public class DetailsPage : ModelItem
    {
        private string title;
        private List<string> imageNames = new List<string>();
        private IList commands = new ArrayList();

        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
                FirePropertyChanged( "Title" );
            }
        }

        public List<string> ImageNames
        {
            get
            {
                return this.imageNames;
            }
            // Only assigning a new list raises ImageNames. Adding to or removing from the list
            // returned by the getter raises nothing.
            set
            {
                this.imageNames = value;
                FirePropertyChanged( "ImageNames" );
            }
        }

        public IList Commands
        {
            get
            {
                return this.commands;
            }
        }
    }
}
