using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Threading;
using System.Diagnostics;
using System.Threading;
using System.Data.Objects;

namespace TagFlo
{
    /// <summary>
    /// Applies queued metadata edits on a background thread: each edit is saved to the database
    /// first, then written into the image file, rewriting the file with padding when the in-place
    /// write fails.
    /// </summary>
    class MetaDataWorker
    {
        /// <summary>
        /// Bytes of padding requested in the EXIF IFD, EXIF sub-IFD and XMP blocks when a file is
        /// rewritten, so later edits can fit in place.
        /// </summary>
        uint paddingAmount = 2048;
        ThreadedObservableCollection<Photo> photoCollection;
        ThreadedObservableCollection<Tag> tagCollection;
        PhotoDBEntities photoEntities;
        Queue<MetaDataWorkItem> work;
        MainWindow parent;
        volatile bool finishing;

        public event EventHandler TagsChanged;

        private delegate void NoArgDelegate();

        public MetaDataWorker(MainWindow mWindow)
        {
            parent = mWindow;
            this.tagCollection = parent.tagCollection;
            this.photoCollection = parent.photoCollection;
            // The window's context, so the photo looked up here is the one shown on screen.
            photoEntities = parent.photoEntities;
            work = new Queue<MetaDataWorkItem>();
        }

        protected virtual void OnTagsChanged(EventArgs e)
        {
            if (TagsChanged != null)
                TagsChanged(this , e);
        }

        /// <summary>
        /// Changes the photo shown in the UI, which is also the entity the window's context tracks,
        /// then saves. A null photo is logged and skipped, but a null dbPhoto is not checked.
        /// </summary>
        private void ChangeDBValue(Photo photo, Photo dbPhoto, string element, object value)
        {
            if (photo == null)
            {
                Trace.WriteLine("Error, wrong number of rows found!");
                return;
            }
            switch (element)
            {
                    
                case "RemoveTag" :
                    // Tags arrive as one string joined by ", ", so "a, b" gives two tags and empty
                    // pieces are dropped. A tag name containing ", " would be split apart.
                    string[] rTags = ((string)value).Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
                    //Remove Tags from phot obj
                    foreach (string tag in rTags)
                    {
                        Tag t = photo.Tags.Where(_t => _t.TagName == tag).FirstOrDefault();
                        if (t != null)
                        {
                            photo.Tags.Remove(t);
                        }
                    }
                    photoEntities.SaveChanges();
                    OnTagsChanged(EventArgs.Empty);
                    break;
                case "Tag":

                    string[] tags = ((string)value).Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string tag in tags)
                    {
                        if (!photo.Tags.Any(_t => _t.TagName == tag))
                        {
                            // Reuses an existing tag row so the same name is not inserted twice.
                            // The lookup is by exact name.
                            Tag t = photoEntities.Tags.Where("it.TagName = @tagName", new ObjectParameter("tagName", tag)).FirstOrDefault();
                            if (t == null)
                            {
                                t = Tag.New();
                                t.TagName = tag;
                                t.TagType = 0;
                                t.ParentTagID = 0;

                                this.photoEntities.AddToTags(t);
                            }
                            // A new tag, or one saved elsewhere (the tag set dialog), is also added
                            // to the shared tag list so it shows up without a reload.
                            if (!this.tagCollection.Contains(t))
                                this.tagCollection.Add(t);
                            dbPhoto.Tags.Add(t);
                        }
                    }

                    photoEntities.SaveChanges();
                    OnTagsChanged(EventArgs.Empty);
                    break;
                case "Title":
                    string newTitle = (string)value;

                    photo.Title = newTitle;
                    dbPhoto.Title = newTitle;
                    photoEntities.SaveChanges();
                    break;
                case "Subject":
                    string newSubject = (string)value;

                    photo.Subject = newSubject;
                    dbPhoto.Subject = newSubject;
                    photoEntities.SaveChanges();
                    break;
                case "Comment":
                    string newComment = (string)value;

                    photo.Comment = newComment;
                    dbPhoto.Comment = newComment;
                    photoEntities.SaveChanges();
                    break;
                case "Rating":

                    // Value must be a boxed short; a boxed int would throw InvalidCastException on
                    // unboxing.
                    photo.Rating = ((short)value);
                    dbPhoto.Rating = ((short)value);
                    photoEntities.SaveChanges();
                    break;
            }

          
        }

        private void ChangeValue(BitmapMetadata meta, string element, object value)
        {
            switch (element)
            {
                case "Tag":

                    // Tags are only appended to the file's keywords and duplicates are skipped.
                    string[] tags =  ((string)value).Split(new string[] { ", "}, StringSplitOptions.RemoveEmptyEntries);

                    List<string> cTags;
                    if (meta.Keywords != null)
                        cTags = new List<string>(meta.Keywords);
                    else
                        cTags = new List<string>();

                    //Make sure they aren't duplicates
                    foreach (string tag in tags)
                    {
                        if (!cTags.Contains(tag))
                        {
                            cTags.Add(tag);
                        }
                    }

                    // This string is used only in the error message below.
                    string test = "";
                    try
                    {
                        foreach (string tag in cTags)
                        {
                            test += tag + ", ";
                        }
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine("Error creating Tag string: " + test + " Error: " + e.Message);
                    }

                    meta.Keywords = new System.Collections.ObjectModel.ReadOnlyCollection<string>(cTags);
                    break;
                case "RemoveTag":
                    // Takes each named tag out of the file's keywords; names it lacks are skipped.
                    string[] rTags = ((string)value).Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
                    if (meta.Keywords != null)
                        meta.Keywords = new System.Collections.ObjectModel.ReadOnlyCollection<string>(meta.Keywords.Where(k => !rTags.Contains(k)).ToList());
                    break;
                case "Title":
                    meta.Title = (string)value;
                    break;
                case "Subject":
                    meta.Subject = (string)value;
                    break;
                case "Comment":
                    meta.Comment = (string)value;
                    break;
                case "Rating":
                    // Unboxes as short first, since a boxed short cannot be cast straight to int.
                    meta.Rating = (short)value;
                    break;
            }
        }

        /// <summary>
        /// Tries to write the change into the existing metadata space. It returns false when
        /// TrySave finds too little room or when anything throws. The stream is opened read-write
        /// because the writer changes the file it came from.
        /// </summary>
        private bool EditInplace(String path, string element, object value)
        {
            bool success = false;
            Stream imageStreamSource = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);

            try
            {
                BitmapDecoder decoder = BitmapDecoder.Create(imageStreamSource, BitmapCreateOptions.None, BitmapCacheOption.Default);

                InPlaceBitmapMetadataWriter m = decoder.Frames[0].CreateInPlaceBitmapMetadataWriter();

                ChangeValue(m, element, value);

                // Logs how much padding each block still has, for diagnosis only.
                System.Diagnostics.Trace.WriteLine( "Padding First: " + m.GetQuery("/app1/ifd/PaddingSchema:Padding") + " Padding Second: " +
                    m.GetQuery("/app1/ifd/exif/PaddingSchema:Padding") + " Padding Third: "
                    + m.GetQuery("/xmp/PaddingSchema:Padding"));

                if (m.TrySave() == true)
                {
                    success = true;
                }
                else
                {
                    success = false;
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            imageStreamSource.Close();
            return success;
        }

        /// <summary>
        /// Decodes the whole image and re-encodes it as JPEG with added padding, overwriting the
        /// original file. The pixels are re-encoded, so this path is lossy for JPEG sources.
        /// </summary>
        private void EditFullCopy(string filename, string element, object value)
        {
            // Set the DecodeOptions for our new image.
            // If we don't, the decoder will auto resize large images
            BitmapCreateOptions opt = BitmapCreateOptions.PreservePixelFormat |
                BitmapCreateOptions.IgnoreColorProfile;

            // Load Image
            using (Stream sourceImage = File.Open(filename, FileMode.Open,
                FileAccess.Read))
            {
                // OnLoad reads every frame into memory, so the source stream can be closed before
                // the same path is reopened with Create.
                BitmapDecoder decoder = BitmapDecoder.Create(sourceImage,
                    opt, BitmapCacheOption.OnLoad);

                // We will create a new JPEG file, but you can use whatever
                // BitmapEncoder you need.
                // for more information on BitmapEncoder see:
                // http://msdn2.microsoft.com/en-us/library/
                //     system.windows.media.imaging.bitmapencoder.aspx
                // for more information on JpegBitmapEncoder see:
                // http://msdn2.microsoft.com/en-us/library/
                //     system.windows.media.imaging.jpegbitmapencoder.aspx
                JpegBitmapEncoder encoder = new JpegBitmapEncoder();

                if (decoder.Frames[0] != null)
                {
                    // Frozen metadata from a decoder cannot be changed, so an editable clone
                    // is made; a frame without metadata gets a new JPEG block.
                    BitmapMetadata m = decoder.Frames[0].Metadata != null ? decoder.Frames[0].Metadata.Clone() as BitmapMetadata : new BitmapMetadata("jpg");
                    m.SetQuery("/app1/ifd/PaddingSchema:Padding", paddingAmount);
                    m.SetQuery("/app1/ifd/exif/PaddingSchema:Padding", paddingAmount);
                    m.SetQuery("/xmp/PaddingSchema:Padding", paddingAmount);

                    ChangeValue(m, element, value);

                    // Passing the original thumbnail and color contexts keeps them in the new
                    // file.
                    encoder.Frames.Add(BitmapFrame.Create(decoder.Frames[0],
                        decoder.Frames[0].Thumbnail, m,
                        decoder.Frames[0].ColorContexts));
                    // Closes the source now so the file is free to be truncated below.
                    sourceImage.Close();
                }

                // open the new file
                using (Stream newFleStream = File.Open(filename,
                    FileMode.Create, FileAccess.Write))
                {
                    // SAVE!!!
                    encoder.Save(newFleStream);
                }
            }
        }

        /// <summary>
        /// Looks up the photo by ID in both the UI collection and the database. If the ID is not in
        /// the collection, photo.FullFilename throws after ChangeDBValue has only logged.
        /// </summary>
        public void Edit(int id, string element, object value)
        {
            Photo photo = photoCollection.Where(p => p.PhotoID == id).FirstOrDefault();
            Photo dbPhoto = this.photoEntities.Photos.Include("Tags").Where(p => p.PhotoID == id).FirstOrDefault();

            ChangeDBValue(photo, dbPhoto, element, value);

            // The database is updated before the file, so a failed file write leaves the two out
            // of step.
            bool success = EditInplace(photo.FullFilename, element, value);

            if (success == false)
            {
                System.Diagnostics.Trace.WriteLine("Not enough MetaData free space... expanding");
                EditFullCopy(photo.FullFilename, element, value);
            }
        }

        /// <summary>
        /// Runs on the calling thread until Finish is called and the queue is empty, polling about
        /// once a second. Items are taken one at a time under the lock so AddWork can enqueue at
        /// the same time.
        /// </summary>
        public void DoWork()
        {
            while (true)
            {
                if (work.Count > 0)
                {
                    // The Count checks are outside the lock. Only this loop dequeues, so the queue
                    // can grow between checks but never shrink.
                    while (work.Count > 0)
                    {
                        MetaDataWorkItem item;

                        lock (work)
                        {
                            item = work.Dequeue();
                        }

                        // A failed edit is logged and skipped, so later queued edits still run.
                        try
                        {
                            Trace.WriteLine("Path: " + item.ID + " MetaData: " + item.MetaData + " Value: " + item.Value.ToString());

                            Edit(item.ID, item.MetaData, item.Value);
                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine("Error editing metadata of photo " + item.ID + ": " + e.Message);
                        }
                        Thread.Sleep(10);
                    }
                }
                if (finishing && work.Count == 0)
                    return;
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Lets DoWork return once the queued edits are written.
        /// </summary>
        public void Finish()
        {
            finishing = true;
        }
        
        /// <summary>
        /// Can be called from any thread. The value's type must match the element: string for text
        /// fields and tags, short for Rating.
        /// </summary>
        public void AddWork(int id, string metadata, object value)
        {
            MetaDataWorkItem item = new MetaDataWorkItem(id, metadata, value);
            lock (work)
            {
                work.Enqueue(item);
            }
        }
    }
}
