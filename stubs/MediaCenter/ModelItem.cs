// Stand-in for Windows Media Center (the host program, not rebuilt): the basic UI model
// objects (model items, commands, images) that page markup binds to.
using System;
using System.ComponentModel;

namespace Microsoft.MediaCenter.UI
{
    public interface IModelItemOwner
    {
    }

    public class ModelItem : IModelItemOwner
    {
        private string description;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
                this.FirePropertyChanged("Description");
            }
        }

        protected void FirePropertyChanged(string property)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(property));
            }
        }
    }

    public class Command : ModelItem
    {
        private readonly EventHandler invokedHandler;

        public Command(IModelItemOwner owner, EventHandler invokedHandler)
            : this(owner, null, invokedHandler)
        {
        }

        /// <summary>
        /// The owner argument is ignored in this stub, unlike Media Center, where a ModelItem
        /// registers itself with its owner.
        /// </summary>
        public Command(IModelItemOwner owner, string description, EventHandler invokedHandler)
        {
            this.Description = description;
            this.invokedHandler = invokedHandler;
        }

        public event EventHandler Invoked;

        public void Invoke()
        {
            if (this.invokedHandler != null)
            {
                this.invokedHandler(this, EventArgs.Empty);
            }

            EventHandler handler = this.Invoked;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    public class Image
    {
        public Image(string source)
        {
            this.Source = source;
        }

        public string Source { get; }

        public override string ToString()
        {
            return "Image(" + this.Source + ")";
        }
    }
}
