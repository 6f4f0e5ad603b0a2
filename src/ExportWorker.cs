/*
 * Queues photos for export and uploads them to Flickr in a background loop. Callers add items
 * through AddFlickrExport or AddExportItem, which push onto a static stack under a lock and signal
 * a static AutoResetEvent. UpdateExportThread, run on its own thread, wakes on that signal and
 * pops items until the stack is empty. Because the stack and event are static, every ExportWorker
 * instance shares one queue, and items come out last in, first out. Each Flickr item is resized to
 * a temporary JPEG, uploaded and reported to the MainWindow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Media;
using System.Threading;
using FlickrNet;
using System.Reflection;

namespace TagFlo
{
    /// <summary>
    /// The services a photo can be exported to.
    /// </summary>
    public enum ExportType { flickr }

    /// <summary>
    /// Immutable record of one queued export: the target service, the photo, and the longest edge
    /// in pixels for the resized copy.
    /// </summary>
    public class ExportItem
    {
        private ExportType exportType;
        private Photo photo;
        private Int32 maxEdge;

        public ExportItem(ExportType et, Photo p, Int32 edge)
        {
            exportType=et;
            photo = p;
            maxEdge = edge;
        }

        public Int32 MaxEdge
        {
            get
            {
                return maxEdge;
            }
        }
        public ExportType Export
        {
            get
            {
                return exportType;
            }
        }

        public Photo ExportPhoto
        {
            get
            {
                return photo;
            }
        }
    }


    public class ExportWorker
    {
        private MainWindow parent;
        /// <summary>
        /// Guards every read and write of _exportStack, which the adding thread and the export loop
        /// touch concurrently.
        /// </summary>
        private static readonly Object _lockStack = new Object();
        /// <summary>
        /// Starts unsignalled, so UpdateExportThread blocks until the first item is added. Several
        /// Set calls before a wait collapse into one wake-up, which is why the loop drains the
        /// whole stack each time it wakes.
        /// </summary>
        private static AutoResetEvent _updateExportEvent = new AutoResetEvent (false);
        private static readonly Stack<ExportItem> _exportStack = new Stack<ExportItem>();

        private Configuration config;
        private Flickr flickr;
        
        private string ApiKey = "YOUR_FLICKR_API_KEY";
        private string SharedSecret = "YOUR_FLICKR_SHARED_SECRET";

        public ExportWorker(MainWindow p, Configuration c)
        {
            config = c;
            parent = p;
            // The token is read from the configuration here, and UpdateExport repeats this so that
            // a changed token takes effect.
            flickr = new Flickr(ApiKey, SharedSecret, config.FlickerToken);
            flickr.OnUploadProgress += new Flickr.UploadProgressHandler(Flickr_OnUploadProgress);

        }

        private void Flickr_OnUploadProgress(object sender, UploadProgressEventArgs e)
        {
            Console.WriteLine("Upload progress: {0} ", e.Bytes);
        }

         
        /// <summary>
        /// Replaces the Flickr client with one built from the current config.FlickerToken and
        /// attaches the progress handler to the new instance.
        /// </summary>
        public void UpdateExport()
        {
             flickr = new Flickr(ApiKey, SharedSecret, config.FlickerToken);
             flickr.OnUploadProgress += new Flickr.UploadProgressHandler(Flickr_OnUploadProgress);

        }

        /// <summary>
        /// Writes a resized JPEG beside the program's executable under the photo's own file name
        /// and returns that path; a failure to resize or write it is thrown.
        /// </summary>
        private string ResizePhoto(string path, Int32 maxEdge)
        {
            //Create a byte array of the buffer data 
            byte[] buffer;
            buffer = File.ReadAllBytes(path);

            MemoryStream stream = new MemoryStream(buffer); ;
            // This frame is only used to compare width and height; the same stream is reused below
            // for the real decode.
            BitmapFrame frame = BitmapFrame.Create(stream);


            BitmapImage src = new BitmapImage();
            FileInfo fi = new FileInfo(path);
            Uri codeBase = new Uri(Assembly.GetEntryAssembly().GetName().CodeBase);
            FileInfo executable = new FileInfo(codeBase.LocalPath);
            // A file of the same name already in that folder is overwritten, since the stream
            // below uses FileMode.Create.
            String resizedFilename = executable.DirectoryName + "\\" + fi.Name;

        

            try
            {
                src.BeginInit();
                // Only the longer side is given a decode size, so the other side follows the
                // aspect ratio. A 4000 by 3000 photo with maxEdge 1024 decodes to 1024 by 768. A
                // square image takes the height branch.
                if (frame.Width > frame.Height)
                {
                    src.DecodePixelWidth = maxEdge;
                }
                else
                {
                    src.DecodePixelHeight = maxEdge;
                }

                // BitmapFrame.Create above may have read from the stream, so it is rewound before
                // BitmapImage reads it from the start.
                stream.Seek(0, SeekOrigin.Begin);
                src.StreamSource = stream;

                src.CreateOptions = BitmapCreateOptions.None;
                src.CacheOption = BitmapCacheOption.Default;
                RenderOptions.SetBitmapScalingMode(src, BitmapScalingMode.NearestNeighbor);

                src.EndInit();

                // Freezing makes the decoded image read-only before it is wrapped in a frame and
                // encoded.
                src.Freeze();
                using (FileStream fss = new FileStream(resizedFilename, FileMode.Create))
                {
                    BitmapEncoder e = new JpegBitmapEncoder();
                    e.Frames.Add(BitmapFrame.Create(src));
                    e.Save(fss);
                }
                

            }
            catch (Exception ex)
            {
                String s = ex.Message;
                // Rethrows the original exception with its stack, so FlickrExport and then
                // UpdateExportThread see the failure.
                throw;
            }
            return resizedFilename;

        }
        /// <summary>
        /// The temporary resized file is deleted after the upload whether it succeeded or not;
        /// upload failures are reported to the window instead of thrown, and a resize failure is
        /// thrown to UpdateExportThread, which reports it.
        /// </summary>
        private void FlickrExport(Photo p, Int32 maxEdge)
        {
            String photoPath = p.FullFilename;
            String filename = ResizePhoto(photoPath, maxEdge);
            FileInfo fi = new FileInfo(filename);
            string title = p.Title;
            string description = p.Subject;
            // A comma and a space follow each tag, so tags a and b give "a, b, ". A photo with no
            // tags gives an empty string.
            string tags = "";
            foreach(Tag t in p.Tags)
            {
                tags += t.TagName + ", ";
            }
          

            try
            {
                // This is a static switch on the FlickrNet class, so it affects every Flickr
                // instance in the process.
                Flickr.CacheDisabled = true;
              
                flickr.UploadPicture(filename, title, description, tags, false, false, false);
                // Reached only when the upload returned without throwing.
                parent.AddExportUpdate(p.Filename, p.Thumbnail);


            }
            catch (Exception e)
            {
                string s = e.Message;
               parent.AddExportErrorUpdate("Error Exprorting: " + p.Filename + "\n - " + s);
            }

            fi.Delete();
        }
        /// <summary>
        /// The push happens under the lock and the signal after the lock is released, so the woken
        /// loop can take the lock at once.
        /// </summary>
        public void AddExportItem(ExportItem item)
        {
            lock (_lockStack)
            {
                _exportStack.Push(item);
            }
            _updateExportEvent.Set();
        }

        public void AddFlickrExport(Photo p, Int32 maxEdge)
        {
            ExportItem item = new ExportItem(ExportType.flickr, p, maxEdge);
            AddExportItem (item);
        }

        /// <summary>
        /// Never returns, so it needs a dedicated thread. After waking, it pops and exports one
        /// item at a time with a 10 ms pause, rechecking the stack count under the lock each time.
        /// Once the stack is empty it sleeps a second before waiting again. Items added during that
        /// second are still picked up, because their Set leaves the event signalled.
        /// </summary>
        public void UpdateExportThread()
        {
            ExportItem exp = null;
            Boolean bHaveItems = false;
      
            while (true)
            {
                _updateExportEvent.WaitOne();
                do
                {
                    try
                    {
                        lock (_lockStack)
                        {
                            // Cleared on each pass so that an empty stack leads to no export.
                            exp = null;
                            if (_exportStack.Count>0)
                            {
                                exp = _exportStack.Pop();
                            }

                        }

                        if (exp != null)
                        {
                            switch (exp.Export)
                            {
                                
                                case ExportType.flickr:
                                    {
                                        FlickrExport(exp.ExportPhoto, exp.MaxEdge);
                                        break;
                                    }
                            }
                        }
                        
                        Thread.Sleep(10);
                        
                        lock (_lockStack)
                        {
                            if (_exportStack.Count == 0)
                                bHaveItems = false;
                            else
                                bHaveItems = true;
                        }
                    }
                        catch (Exception e) when (!(e is ThreadAbortException))
                        {
                            // The failed item is reported and the stack is checked again, so
                            // the items behind it are still exported.
                            parent.AddExportErrorUpdate("Error Exprorting: " + exp.ExportPhoto.Filename + "\n - " + e.Message);
                            bHaveItems = true;
                        } 
                    } while (bHaveItems);

                    Thread.Sleep(1000);
            }
        }


    }
}
