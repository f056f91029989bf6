using System;
using System.Collections.Generic;
using Microsoft.MediaCenter.UI;
using SquirrelStash.Code.Model;
using SquirrelStash.Code.Utility;

namespace SquirrelStash.Model
{
    /// <summary>
    /// Builds the folder tree for a root directory and maps full paths to items, so watcher events
    /// can find the item that a path names.
    /// </summary>
    public class MediaStore : ModelItem
    {
        #region Fields
        private MediaFolder rootFolder;
        /// <summary>
        /// Folder keys have any trailing slash removed, and file keys use the full file name as
        /// given.
        /// </summary>
        private IDictionary<string, MediaItem> identifiers;
        // Used to monitor the filesystem while SquirrelStash is running
        private System.IO.FileSystemWatcher watcher;
        #endregion

        #region Constructors
        public MediaStore( string rootPath, string storeFileName )
        {
            this.identifiers = new Dictionary<string, MediaItem>();
            base.Description = PathRoutines.NameFromPath( storeFileName );

            SetRoot( rootPath );
        }
        #endregion

        #region MediaStore Methods
        public void StartWatching()
        {
            MonitorFileSystem();
        }

        private void MonitorFileSystem()
        {
            watcher = new System.IO.FileSystemWatcher(this.rootFolder.Path);
            watcher.IncludeSubdirectories = true;
            // Only name changes for files and directories raise events; content writes do not.
            watcher.NotifyFilter = System.IO.NotifyFilters.FileName |
                System.IO.NotifyFilters.DirectoryName;

            watcher.Changed += new System.IO.FileSystemEventHandler(OnChanged);
            // Watcher events arrive on a worker thread, so work is deferred to the UI thread.
            // Paths containing ss_images are ignored so that generated thumbnails stay out of the
            // gallery.
            watcher.Created += delegate(object sender, System.IO.FileSystemEventArgs e)
            {
                if (!e.FullPath.Contains(Thumbnails.ImageFolderName))
                {
                    Microsoft.MediaCenter.UI.Application.DeferredInvoke(OnCreated, e.FullPath);
                }
            };
            watcher.Deleted += new System.IO.FileSystemEventHandler(OnDeleted);
            watcher.Renamed += new System.IO.RenamedEventHandler(OnRenamed);
            // Begin watching.
            watcher.EnableRaisingEvents = true;
        }
        public MediaFolder RootFolder
        {
            get
            {
                return this.rootFolder;
            }
        }

        public MediaItem GetItem(string path)
        {
            // The indexer throws KeyNotFoundException for an unknown path.
            return this.identifiers[path];
        }

        /// <summary>
        /// Registers an item under its path.
        /// </summary>
        public void AddItem( MediaItem item )
        {
            // Dictionary.Add throws if the path is already registered.
            this.identifiers.Add( item.Path, item );
        }

        private void SetRoot( string rootPath )
        {
            this.rootFolder = BuildDirectoryTree( PathRoutines.GetDirectoryInfo(rootPath), null );
        }

        private MediaFolder BuildDirectoryTree( System.IO.DirectoryInfo root, MediaFolder parent )
        {
            MediaFolder result = null;
            // A missing root directory yields a null RootFolder, and StartWatching would then
            // fail.
            if ( root != null )
            {
                result = new MediaFolder( this, parent, root.FullName );
                if ( parent != null )
                {
                    parent.AddItem(result);
                }
                // The folder is registered after the parent link is made but before its children,
                // so its key exists while it is being filled.
                this.identifiers.Add(PathRoutines.RemoveLastSlash(root.FullName), result);

                // Process each subdirectory in this folder.
                System.IO.DirectoryInfo[] subDirectories = root.GetDirectories();
                if ( subDirectories != null )
                {
                    foreach ( System.IO.DirectoryInfo subDir in subDirectories )
                    {
                        // Thumbnail folders are left out of the tree, matching the watcher
                        // filters.
                        if (!subDir.Name.Equals(Thumbnails.ImageFolderName))
                        {
                            BuildDirectoryTree(subDir, result);
                        }
                    }
                }
                // Process each file within this directory.
                System.IO.FileInfo[] files = root.GetFiles();
                if (files != null)
                {
                    foreach (System.IO.FileInfo fi in files)
                    {
                        MediaItemType mediaType = PathRoutines.TypeFromPath(fi.FullName);
                        // Files whose type is unknown are skipped and are never registered.
                        if (mediaType != MediaItemType.Unknown)
                        {
                            MediaFile mediaFile = SquirrelStash.Code.Model.MediaFileFactory.Create(this, result, fi.FullName, mediaType);
                            result.AddItem(mediaFile);
                            this.identifiers.Add(fi.FullName, mediaFile);
                        }
                    }
                }
            }
            return result;
        }

        #region Watching events

        private void OnDeleted(object source, System.IO.FileSystemEventArgs e)
        {
            // Ignore the deletion of our own folder
            if (!e.FullPath.Contains(Thumbnails.ImageFolderName))
            {
                Microsoft.MediaCenter.UI.Application.DeferredInvoke(OnDeleted, e.FullPath);
            }
        }

        private void OnChanged(object source, System.IO.FileSystemEventArgs e)
        {
            // Ignore generation of images
            if (!e.FullPath.Contains(Thumbnails.ImageFolderName))
            {
                // Any change event outside ss_images throws on the watcher's thread.
                throw new Exception("The method or operation is not implemented.");
            }
        }

        private void OnRenamed(object source, System.IO.RenamedEventArgs e)
        {
            // Ignore generation of images
            if (!e.FullPath.Contains(Thumbnails.ImageFolderName))
            {
                object[] args = new object[2];
                args[0] = e.OldFullPath;
                args[1] = e.FullPath;

                Microsoft.MediaCenter.UI.Application.DeferredInvoke(OnRenamed, args);
            }
        }

        private void OnCreated(object args)
        {
            string fullName = (string)args;
            // We're interested in both files and directories, and windows will give us back different slashes between the two
            bool isDirectory = System.IO.Directory.Exists(fullName);

            if (isDirectory)
            {
                // Attach to parent folder
                string parentPath = PathRoutines.RemoveLastPathComponent(fullName);

                lock (this.identifiers)
                {
                    // Creations whose parent is not registered, for example inside ss_images or in
                    // an ignored folder, are silently dropped, and so are those the scan of a new
                    // folder has already registered.
                    if (this.identifiers.ContainsKey(parentPath) 
                        && this.identifiers[parentPath] is MediaFolder
                        && !this.identifiers.ContainsKey(fullName))
                    {
                        MediaFolder parentFolder = (MediaFolder)this.identifiers[parentPath];
                        // A folder moved or copied in may already hold files and folders, so it
                        // is scanned as the tree was.
                        BuildDirectoryTree(new System.IO.DirectoryInfo(fullName), parentFolder);
                    }
                }
            }
            else
            {
                // Attach to parent folder
                MediaItemType type = PathRoutines.TypeFromPath(fullName);
                if (type != MediaItemType.Unknown)
                {
                    string parentPath = PathRoutines.RemoveLastPathComponent(fullName);
                    lock (this.identifiers)
                    {
                        if (this.identifiers.ContainsKey(parentPath)
                        && this.identifiers[parentPath] is MediaFolder
                        && !this.identifiers.ContainsKey(fullName))
                        {
                            MediaFolder parentFolder = (MediaFolder)this.identifiers[parentPath];
                            MediaFile file = SquirrelStash.Code.Model.MediaFileFactory.Create
                                (this, parentFolder, fullName, type);
                            parentFolder.AddItem(file);

                            this.identifiers.Add(fullName, file);
                        }
                    }
                }
            }
        }

        private void OnDeleted(object args)
        {
            string fullName = (string)args;
            // Ignore the slash at the end of either file or folder names
            fullName = PathRoutines.RemoveLastSlash(fullName);

            lock (this.identifiers)
            {
                if (this.identifiers.ContainsKey(fullName))
                {
                    MediaItem mi = this.identifiers[fullName];
                    // Removing a folder detaches its children from the tree; their path keys go
                    // with it.
                    mi.Remove();
                    this.identifiers.Remove(fullName);
                    foreach (string key in KeysBelow(fullName))
                    {
                        this.identifiers.Remove(key);
                    }
                }
            }
        }

        private void OnRenamed(object args)
        {
            // Ignore file type (file or folder) - it doesn't change

            // Update local identifiers
            object[] array = (object[])args;
            string oldName = (string)array[0];
            string newName = (string)array[1];

            // Ignore the slash at the end of either file or folder names
            oldName = PathRoutines.RemoveLastSlash(oldName);
            newName = PathRoutines.RemoveLastSlash(newName);

            lock (this.identifiers)
            {
                if (this.identifiers.ContainsKey(oldName))
                {
                    MediaItem mi = this.identifiers[oldName];
                    // For a folder, the items below it are renamed and re-keyed too, parents
                    // before their children so that full path names are built in order.
                    mi.Rename(oldName, newName);

                    this.identifiers.Remove(oldName);
                    this.identifiers.Add(newName, mi);
                    foreach (string key in KeysBelow(oldName))
                    {
                        MediaItem child = this.identifiers[key];
                        child.Rename(key, newName + key.Substring(oldName.Length));
                        this.identifiers.Remove(key);
                        this.identifiers.Add(child.Path, child);
                    }
                }
                else
                {
                    // An unregistered old name, such as a temporary file's of unknown type, is
                    // taken as a creation under the new name.
                    OnCreated(newName);
                }
            }
        }
        /// <summary>
        /// The keys of the items below a folder, in order, so each folder comes before its items.
        /// </summary>
        private List<string> KeysBelow(string folderKey)
        {
            List<string> keys = new List<string>();
            foreach (string key in this.identifiers.Keys)
            {
                if (key.StartsWith(folderKey + System.IO.Path.DirectorySeparatorChar))
                {
                    keys.Add(key);
                }
            }
            keys.Sort(StringComparer.Ordinal);
            return keys;
        }
        #endregion

        #endregion
    }

}
