/*
 * A command tied to one details page, carrying a settable item path alongside the page it was
 * built with.
 */
using Microsoft.MediaCenter.UI;
using Microsoft.MediaCenter.Hosting;
using SquirrelStash;

namespace SquirrelStash
{
    class DetailsCommand : Command
    {
        /// <summary>
        /// Stays null until a caller assigns ItemPath, since the constructor never sets it.
        /// </summary>
        string _itemPath;
        DetailsPage _page;

        public DetailsCommand(DetailsPage page, string description) :
            base(page, description, null)
        {
            // Kept in its own field so Page returns it typed as DetailsPage.
            _page = page;
        }

        public string ItemPath
        {
            get { return _itemPath; }
            set { _itemPath = value; }
        }

        public DetailsPage Page
        {
            get { return _page; }
        }
    }
}
