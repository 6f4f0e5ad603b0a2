/*
 * Keeps a photo database in step with folders on disk by running queued import jobs. Callers
 * enqueue scan, add-directory, remove-directory and remove-file items under a lock on the shared
 * queue. DoWork polls that queue, dequeues each item and runs the matching handler, and handlers
 * enqueue follow-up items such as new subfolders or missing files, which the same drain picks up.
 * Handlers read and write the entity context and the photo, path and tag collections taken from
 * the main window, save after each unit of work and raise change events. Once a drain ends, the
 * window's tree refresh is posted to its dispatcher.
 */
namespace TagFlo
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows.Threading;
    using System.Diagnostics;
    using System.Windows;
    using System.Collections.Generic;
    using System.Threading;
    using System.Data.Objects;

    /// <summary>
    /// One queued job: what to do and, except for Scan, the path to do it on. It has no setters, so
    /// an item cannot change once it is queued.
    /// </summary>
    class ImportWorkItem
    {
        public enum ImportAction { None = 0, Scan, AddDirectory, RemoveDirectory, AddFile, RemoveFile }
        private ImportAction action;
        private string _path;
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportWorkItem"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="a">A.</param>
        public ImportWorkItem(string path, ImportAction a)
        {
            action = a;
            _path = path;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportWorkItem"/> class.
        /// </summary>
        /// <param name="a">A.</param>
        public ImportWorkItem(ImportAction a)
        {
            action = a;
            _path = null;
        }

        /// <summary>
        /// Gets the action.
        /// </summary>
        public ImportAction Action
        {
            get { return action; }
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        public string Path
        {
            get { return _path; }
        }
    }

     
    public class ImportWorker
    {
        #region private data members
        private PhotoDBEntities photoEntities;
        private ThreadedObservableCollection<Photo> photoCollection;
        private ThreadedObservableCollection<Path> pathCollection;
        private ThreadedObservableCollection<Tag> tagCollection;
        private DateTime start;
        private int fileCount;
        /// <summary>
        /// Producers and DoWork take lock(work) around Enqueue and Dequeue, and items run in
        /// first-in, first-out order.
        /// </summary>
        private Queue<ImportWorkItem> work;
        private MainWindow parent;
        #endregion

        #region Events
        public static readonly RoutedEvent DirectoryChangeEvent 
            = EventManager.RegisterRoutedEvent(
                "ImportDirectoryChange", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ImportWorker));

        public static readonly RoutedEvent FileChangeEvent
            = EventManager.RegisterRoutedEvent(
                "ImportFileChange", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ImportWorker));

        /// <summary>
        /// FileChanged fires after each file is added, updated or removed, and DirectoryChanged
        /// after each folder scan or folder removal.
        /// </summary>
        public event EventHandler FileChanged;
        public event EventHandler DirectoryChanged;

        protected virtual void OnFileChanged(EventArgs e)
        {
            if (FileChanged != null)
            {
                FileChanged(this, e);
            }
        }

        protected virtual void OnDirectoryChanged(EventArgs e)
        {
            if (DirectoryChanged != null)
            {
                DirectoryChanged(this, e);
            }
        }
        #endregion

        private delegate void NoArgDelegate();
        /// <summary>
        /// Records ImportFile's decision for a file: none when the write time is unchanged, update
        /// when it changed, or add when the file is not in the database.
        /// </summary>
        private enum ScanAction { none, update, add };

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportWorker"/> class.
        /// </summary>
        /// <param name="mWindow">The m window.</param>
        public ImportWorker(MainWindow mWindow)
        {
            parent = mWindow;

            // Uses the main window's collections and entity context, and every handler reads and
            // writes through these.
            photoCollection = mWindow.photoCollection;
            tagCollection = mWindow.tagCollection;
            pathCollection = mWindow.pathCollection;
            photoEntities = mWindow.photoEntities;
            work = new Queue<ImportWorkItem>();
        }

        /// <summary>
        /// Imports the file.
        /// </summary>
        /// <param name="f">The f.</param>
        private void ImportFile(FileInfo f)
        {
            // Looks the file up by full path: a miss means a new photo, and a hit means an update
            // only when the file's write time differs from the stored DateModified.
            Photo p = photoEntities.Photos.Where("it.FullFilename = @fullFilename", new ObjectParameter("fullFilename", f.FullName)).FirstOrDefault();
            ImportWorker.ScanAction s = ScanAction.none;

            if (p == null)
            {
                p = Photo.New();
                s = ScanAction.add;
            }
            else
            {
                // Round-tripping through ToString and Parse keeps only whole seconds, because the
                // default format has no fractions, so the stored side of the comparison is at
                // second precision.
                DateTime dbDate = DateTime.Parse(p.DateModified.ToString());
                // Rebuilds the write time without its fraction of a second, so a file last written
                // at 10:15:30.7 becomes 10:15:30, matches a stored 10:15:30, and is skipped.
                DateTime fileDate = new DateTime(
                    f.LastWriteTime.Year,
                    f.LastWriteTime.Month,
                    f.LastWriteTime.Day,
                    f.LastWriteTime.Hour,
                    f.LastWriteTime.Minute,
                    f.LastWriteTime.Second);

                if (DateTime.Compare(fileDate, dbDate) != 0)
                {
                    s = ScanAction.update;
                }
            }

            if (s != ScanAction.none)
            {
                PhotoFile pf = new PhotoFile(f.FullName);

                if (s == ScanAction.add)
                {
                    Trace.WriteLine("Adding file: " + f.FullName);
                }
                else
                {
                    Trace.WriteLine("Updating file: " + f.FullName);
                }

                //set some default values.
                p.Rating = (short)pf.Metadata.Rating;
                // Camera fields start at -1, with FlashFired false, so any field the camera block
                // below fails to read keeps this marker. Those assignments run in order, so an
                // exception at HorizontalResolution leaves it and every later field at -1.
                p.HorizontalResolution = -1;
                p.VerticalResolution = -1;
                p.ExposureTime = -1;
                p.ExposureCompensation = -1;
                p.LensAperture = -1;
                p.FocalLength = -1;
                p.IsoSpeed = -1;
                p.FlashFired = false;
                p.ExposureMode = -1;
                p.WhiteBalanceMode = -1;

                //image file specific metadata
                try
                {
                    DateTime dt;
                    // DateTaken falls back to the file's creation time when the metadata date is
                    // missing or cannot be parsed.
                    if (DateTime.TryParse(pf.Metadata.DateTaken, out dt))
                    {
                        p.DateTaken = dt;
                    }
                    else
                    {
                        dt = f.CreationTime;
                        p.DateTaken = f.CreationTime;
                    }

                    p.Width = (int)pf.width;
                    p.Height = (int)pf.height;
                    p.Filename = f.Name;
                    p.FullFilename = f.FullName;
                    p.Thumbnail = pf.ThumbnailByteArray();
                    p.DateModified = f.LastWriteTime;

                    //Open the Path Collection and find or set the associated path entity.
                    Path path = photoEntities.Paths.Where("it.FullPath = @fullPath", new ObjectParameter("fullPath", f.Directory.FullName.ToString())).FirstOrDefault();
                    if (path != null)
                    {
                        p.Paths = path;
                    }
                    else
                    {
                        String parentPath = f.Directory.Parent.FullName;
                        Path parentPathObj = photoEntities.Paths.Where("it.FullPath = @fullPath", new ObjectParameter("fullPath", parentPath)).FirstOrDefault();
                        Path p2 = Path.New();
                        p2.FullPath = f.Directory.FullName.ToString();

                        if (parentPathObj == null)
                        {
                            p2.Parent = null;
                            p2.IsRoot = 1;
                        }
                        else
                        {
                            p2.Parent = parentPathObj;
                            p2.IsRoot = 0;
                        }

                        // Adding the new path to the context means the SaveChanges at the end of
                        // ImportFile stores it together with the photo.
                        pathCollection.Add(p2);
                        photoEntities.AddToPaths(p2);
                        p.Paths = p2;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("Error adding Image File related metadata: " + ex.Message);
                    // Without its path, dates and thumbnail the photo is not saved.
                    throw;
                }

                //Camera Specfic Metadata
                try
                {
                    p.Title = pf.Metadata.Title;
                    p.Comment = pf.Metadata.Comment;
                    p.Rating = (short)pf.Metadata.Rating;
                    p.Subject = pf.Metadata.Subject;
                    p.CameraManufacturer = pf.Metadata.CameraManufacturer;
                    p.CameraModel = pf.Metadata.CameraModel;
                    p.HorizontalResolution = pf.Metadata.HorizontalResolution.Value;
                    p.VerticalResolution = pf.Metadata.VerticalResolution.Value;
                    p.ExposureTime = (int)pf.Metadata.ExposureTime;
                    p.ExposureCompensation = pf.Metadata.ExposureCompensation.Value;
                    p.LensAperture = (int)pf.Metadata.LensAperture;
                    p.FocalLength = (int)pf.Metadata.FocalLength;
                    p.IsoSpeed = (int)pf.Metadata.IsoSpeed;

                    if (pf.Metadata.FlashMode != 0)
                    {
                        p.FlashFired = true;
                    }
                    else
                    {
                        p.FlashFired = false;
                    }
                    p.ExposureMode = pf.Metadata.ExposureMode;
                    p.WhiteBalanceMode = pf.Metadata.WhiteBalanceMode;
                }
                catch (Exception ex)
                {
                    // Camera metadata is optional: a failure here is logged, and the photo is
                    // still saved with the remaining -1 markers in place.
                    Trace.WriteLine("Error adding Camera Related metadata: " + ex.Message);
                }


                //Add the generic tags to the tag table and cross-reference the photo with the tag.
                try
                {
                    if (pf.Metadata.TagList != null)
                    {
                        foreach (string tag in pf.Metadata.TagList)
                        {
                            // Tags are matched by exact name. A name seen for the first time
                            // becomes a new tag of type 0 with parent 0, and the window's tag list
                            // gains each tag only once.
                            Tag t = photoEntities.Tags.Where("it.TagName = @tagName", new ObjectParameter("tagName", tag)).FirstOrDefault();
                            if (t == null)
                            {
                                t = Tag.New();
                                t.TagName = tag;
                                t.TagType = 0;
                                t.ParentTagID = 0;
                                photoEntities.AddToTags(t);
                            }
                            if (!tagCollection.Contains(t))
                                tagCollection.Add(t);
                            p.Tags.Add(t);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("Trouble adding tags for file: " + f.FullName + " Error: " + ex.Message);
                }


                //Add the Photo to the master collection
                parent.AddFileUpdate("+ " + f.Name, pf.ThumbnailByteArray());
                // Only a new photo is added to the collection and context. An updated one was
                // loaded by the lookup above, so the context already tracks it and its changed
                // fields are saved as they are.
                if (s == ScanAction.add)
                {
                    photoCollection.Add(p);
                    photoEntities.AddToPhotos(p);
                }
                OnFileChanged(EventArgs.Empty);
            }
            else
            {
                Trace.WriteLine(f.FullName + " is already in DB.");
            }

            // Saves once per file, so a later file that throws cannot roll this one back.
            photoEntities.SaveChanges();
        }

        /// <summary>
        /// Adds the directory handler.
        /// </summary>
        /// <param name="path">The path.</param>
        private void AddDirectoryHandler(string path)
        {
            // Scans one tracked folder: it queues untracked subfolders, imports or refreshes each
            // .jpg file, queues removal for photos whose file is gone, and then stamps the
            // folder's Path row.
            DirectoryInfo di = new DirectoryInfo(path);
            DateTime lastScan = di.LastWriteTime;

            lastScan.ToString();
            // The folder's Path row is expected to exist, because AddDirectory saves it before
            // queuing this work.
            Path photDirPath = photoEntities.Paths.Where("it.FullPath = @fullPath", new ObjectParameter("fullPath", di.FullName)).FirstOrDefault();
            Trace.WriteLine("Starting " + path + " Scan: " + DateTime.Now.TimeOfDay);

            try
            {
                //Add Any Sub-Directories
                foreach (DirectoryInfo d in di.GetDirectories())
                {
                    
                    // A subfolder that is already tracked is left to ScanDirectories. Only new
                    // ones go through AddDirectory, which saves their Path row and queues their
                    // own scan.
                    Path p = photoEntities.Paths.Where("it.FullPath = @fullPath", new ObjectParameter("fullPath", d.FullName)).FirstOrDefault();
                    if (p == null)
                    {
                        AddDirectory(d.FullName);
                    }
                    
                }

                //Add Any new Files.
                foreach (FileInfo f in di.GetFiles("*.jpg"))
                {
                    // Each file has its own try, so a file whose image metadata fails, which
                    // ImportFile rethrows, is logged and the rest of the folder still imports.
                    try
                    {
                        ImportFile(f);
                    }
                    catch(Exception e)
                    {
                        Trace.WriteLine("Error adding file: " + f.ToString() + " - " + e.Message);
                    }
                }


                //Remove any deleted files from dB
                foreach (Photo p in photDirPath.Photos)
                {
                    // Removal is queued, not done inline, so the photo is deleted later in the
                    // same drain rather than while photDirPath.Photos is being enumerated.
                    FileInfo f = new FileInfo(p.FullFilename);

                    if (!f.Exists)
                    {
                        RemoveFile(f.FullName);
                    }
                }

                // Stamping DateModified with the folder's write time lets ScanDirectories skip the
                // folder next time unless it has been written since.
                photDirPath.LastChecked = DateTime.Now;
                photDirPath.DateModified = di.LastWriteTime;
                OnDirectoryChanged(EventArgs.Empty);
                photoEntities.SaveChanges();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Error adding files: " + ex.Message);
            }

            Trace.WriteLine("Ending " + path + " Scan: " + DateTime.Now.TimeOfDay);
        }


        /// <summary>
        /// Removes the directory handler.
        /// </summary>
        /// <param name="removeDir">The remove dir.</param>
        public void RemoveDirectoryHandler(string removeDir)
        {
            // Removes a folder's photos, queues removal of its subfolders, and then deletes the
            // folder's Path row itself; Include loads the photos in the same query.
            ObjectQuery<Path> result = photoEntities.Paths.Include("Photos").Where("it.FullPath = @fullPath", new ObjectParameter("fullPath", removeDir));
            result.Count();

            foreach (Path p in result.ToList())
            {
                //remove photos.
                foreach (Photo ph in p.Photos.ToList())
                {
                    // Tag and photo set links are cleared before the delete. ToList above iterates
                    // a snapshot, so clearing and deleting here do not alter the sequence being
                    // walked.
                    ph.Tags.Clear();
                    ph.PhotoSets.Clear();
                    photoEntities.DeleteObject(ph);
                    photoCollection.Remove(ph);
                }

                //remove sub dirs.
                foreach (Path dir in p.Paths.ToList())
                {
                    // Subfolders are queued rather than removed now, so each is handled as its own
                    // item after this folder's changes are saved.
                    RemoveDirectory(dir.FullPath);
                }

                //remove path.
                pathCollection.Remove(p);
                photoEntities.DeleteObject(p);
            }

            OnDirectoryChanged(EventArgs.Empty);
            photoEntities.SaveChanges();
        }


        /// <summary>
        /// Removes the file handler.
        /// </summary>
        /// <param name="removeFile">The file to remove.</param>
        public void RemoveFileHandler(string removeFile)
        {
            Photo result = photoEntities.Photos.Where("it.FullFilename = @fullFilename", new ObjectParameter("fullFilename", removeFile)).FirstOrDefault();
            Trace.WriteLine("Removing File From DB: " + removeFile);
            // A file not in the database, e.g. one queued twice by two scans, is already removed.
            if (result == null)
                return;
            // As in RemoveDirectoryHandler, links to tags and photo sets are cleared before
            // deleting, and the photo also leaves the window's collection.
            result.Tags.Clear();
            result.PhotoSets.Clear();
            photoEntities.DeleteObject(result);
            photoCollection.Remove(result);
            photoEntities.SaveChanges();
            OnFileChanged(EventArgs.Empty);
        }


        /// <summary>
        /// Scans the watch directories.
        /// </summary>
        public void ScanDirectories()
        {
            // Checks every tracked Path. A missing folder is queued for removal, a folder never
            // scanned or with a changed whole-second write time is queued for a scan, and an
            // unchanged one is skipped. The queued items run after this method returns, in the
            // same drain.
            Trace.WriteLine("Starting scan: " + DateTime.Now.TimeOfDay);
            foreach (Path p in photoEntities.Paths)
            {
                // Each path has its own try, so one unreadable folder is logged and the rest are
                // still checked; LastChecked is set either way.
                try
                {
                    DirectoryInfo di = new DirectoryInfo(p.FullPath);

                    if (di.Exists)
                    {
                        if (!p.DateModified.HasValue)
                        {
                            Trace.WriteLine(p.FullPath + " Has not been examined yet!");
                            // The path is already a row, so AddDirectory only queues the scan and
                            // adds nothing.
                            AddDirectory(di.FullName);
                        }
                        else
                        {
                            DateTime dbDate = p.DateModified.Value;
                            // For example, a folder write time of 09:00:05.4 becomes 09:00:05: if
                            // the stored value is 09:00:05 the folder is skipped, and if it is
                            // 08:59:00 the folder is queued.
                            DateTime fileDate = new DateTime(
                                di.LastWriteTime.Year,
                                di.LastWriteTime.Month,
                                di.LastWriteTime.Day,
                                di.LastWriteTime.Hour, 
                                di.LastWriteTime.Minute,
                                di.LastWriteTime.Second);

                            if (DateTime.Compare(fileDate, dbDate) != 0)
                            {
                                Trace.WriteLine("Something new in: " + p.FullPath);
                                AddDirectory(di.FullName);
                            }
                            else
                            {
                                Trace.WriteLine("Nothing new in: " + p.FullPath);
                            }
                            
                        }
                    }
                    else
                    {
                        Trace.WriteLine("Removing Directory From DB: " + p.FullPath);
                        RemoveDirectory(di.FullName);
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Exception Scanning directory: " + p.FullPath + " Error: " + e.Message);
                }
                p.LastChecked = DateTime.Now;
            }

            // One save stores the LastChecked stamps of all paths.
            photoEntities.SaveChanges();
            Trace.WriteLine("Ending scan: " + DateTime.Now.TimeOfDay);
        }


        /// <summary>
        /// Main function to process the work queue
        /// </summary>
        public void DoWork()
        {
            // The loop never exits; between drains it sleeps 100 ms.
            while (true)
            {
                if (work.Count > 0)
                {
                    ImportWorkItem w;
                    // The inner loop runs until the queue is empty, including items the handlers
                    // enqueue as they go, so a scan and all the folder work it triggers finish in
                    // one drain.
                    while (work.Count > 0)
                    {
                        // Only the dequeue is under the lock, so callers can enqueue while a
                        // handler runs.
                        lock (work)
                        {
                            w = work.Dequeue();
                        }
                        
                        switch (w.Action)
                        {
                            case ImportWorkItem.ImportAction.Scan:
                                // start and fileCount are used only by the timing line logged
                                // after the scan.
                                start = DateTime.Now;
                                fileCount = 0;
                                ScanDirectories();
                                Trace.WriteLine("Scanning took: " + DateTime.Now.Subtract(start).ToString() + " To Process " + fileCount + " Files");
                                break;
                            case ImportWorkItem.ImportAction.AddDirectory:
                                AddDirectoryHandler(w.Path);
                                break;
                            case ImportWorkItem.ImportAction.RemoveDirectory:
                                RemoveDirectoryHandler(w.Path);
                                break;
                            case ImportWorkItem.ImportAction.RemoveFile:
                                RemoveFileHandler(w.Path);
                                break;
                        }
                    }


                    // After each drain, the main window's UpdateSelectTree is posted to its
                    // dispatcher at Send priority, so the tree is rebuilt once per batch on the
                    // window's thread rather than after every item.
                    NoArgDelegate fetcher = new NoArgDelegate(parent.UpdateSelectTree);
                    parent.Dispatcher.BeginInvoke(DispatcherPriority.Send, fetcher);
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Adds the scan.
        /// </summary>
        public void AddScan()
        {
            // Queues a whole-library scan, which DoWork picks up on its next poll, within about
            // 100 ms.
            ImportWorkItem w = new ImportWorkItem(ImportWorkItem.ImportAction.Scan);
            lock (work)
            {
                work.Enqueue(w);
            }
        }

        /// <summary>
        /// Removes the directory.
        /// </summary>
        /// <param name="path">The path.</param>
        public void RemoveDirectory(String path)
        {
            // Only queues the removal; the folder and its photos are removed when DoWork reaches
            // the item.
            ImportWorkItem w = new ImportWorkItem(path, ImportWorkItem.ImportAction.RemoveDirectory);
            lock (work)
            {
                work.Enqueue(w);
            }
        }


        /// <summary>
        /// Removes the file.
        /// </summary>
        /// <param name="path">The path.</param>
        public void RemoveFile(String path)
        {
            // Only queues the removal; RemoveFileHandler returns quietly for a path that is no
            // longer in the database.
            ImportWorkItem w = new ImportWorkItem(path, ImportWorkItem.ImportAction.RemoveFile);
            lock (work)
            {
                work.Enqueue(w);
            }
        }


        /// <summary>
        /// Queue's an add directory event.
        /// </summary>
        /// <param name="dirPath">The dir path.</param>
        public void AddDirectory(string dirPath)
        {
            //already on database? if no are we able to add it?
            ObjectQuery<Path> result = photoEntities.Paths.Where("it.FullPath = @fullPath", new ObjectParameter("fullPath", dirPath));
            
            // Unlike the other queue methods, this one writes to the database on the caller's
            // thread. A new folder's Path row is saved before the scan is queued, so
            // AddDirectoryHandler finds it.
            Path r = result.Select(pathTable => pathTable).FirstOrDefault();
            if (r == null)
            {
                DirectoryInfo di = new DirectoryInfo(dirPath);
                // A drive root has no parent, so it becomes a root path like a folder whose parent
                // is not tracked.
                Path parentPathObj = null;
                if (di.Parent != null)
                    parentPathObj = photoEntities.Paths.Where("it.FullPath = @fullPath", new ObjectParameter("fullPath", di.Parent.FullName)).FirstOrDefault();
                r = Path.New();
                r.FullPath = di.FullName;

                // For example, adding D:\Pictures\2010 while D:\Pictures is tracked gives IsRoot 0
                // with that parent, and adding D:\Pictures with D:\ untracked gives a root with no
                // parent.
                if (parentPathObj == null)
                {
                    r.Parent = null;
                    r.IsRoot = 1;
                }
                else
                {
                    r.IsRoot = 0;
                    r.Parent = parentPathObj;
                }

                pathCollection.Add(r);
                photoEntities.AddToPaths(r);
                photoEntities.SaveChanges();
            }


            // The scan is queued whether or not the row already existed, so calling this for a
            // tracked folder rescans it.
            ImportWorkItem w = new ImportWorkItem(dirPath, ImportWorkItem.ImportAction.AddDirectory);
            lock (work)
            {
                work.Enqueue(w);
            }
        }
    }
}
