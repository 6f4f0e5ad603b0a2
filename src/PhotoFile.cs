/*
 * Loads a photo for display: its full frame, a 200-pixel thumbnail, its size and its EXIF
 * metadata, all read from one in-memory copy of the file. Rotation rewrites the JPEG on disk
 * through a temp.jpg beside it before loading. The thumbnail can be exported as JPEG bytes.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows;
using System.IO;
using System.Diagnostics;
using FlickrNet;
using System.Windows.Forms;


namespace TagFlo
{
    public class PhotoFile
    {


        string _path;
        Uri _source;
        /// <summary>
        /// Frozen in BuildPhoto, so it can be read from threads other than the one that made it.
        /// </summary>
        public BitmapImage thumbnail;
        public double width;
        public double height;
        ExifMetadata _metadata;
        public BitmapFrame _image;

        public string Source
        {
            get { return _path; }
        }

        public BitmapImage Thumbnail
        {
            get { return thumbnail; }
        }

        /// <summary>
        /// Encodes the thumbnail as a new JPEG rather than returning the original file's bytes.
        /// BuildPhoto must have run first.
        /// </summary>
        public byte[] ThumbnailByteArray()
        {

            byte[] data = null;
            BitmapEncoder encoder = new JpegBitmapEncoder();

            MemoryStream ms = new MemoryStream();
            encoder.Frames.Add(BitmapFrame.Create(thumbnail));
            encoder.Save(ms);
            ms.Seek(0, System.IO.SeekOrigin.Begin);
            data = new byte[(Int32)ms.Length];
            BinaryReader reader = new BinaryReader(ms);
            reader.Read(data, 0, (Int32)ms.Length);
            reader.Close();
            ms.Close();

            return data;
        }

        /// <summary>
        /// Re-encodes every frame with the given rotation into temp.jpg, then replaces the original
        /// with it. Any exception is swallowed, so callers cannot tell whether the rotation
        /// happened.
        /// </summary>
        public static void RotateJPEG(string path, System.Windows.Media.Imaging.Rotation rotation)
        {
            BitmapCreateOptions createOptions = BitmapCreateOptions.PreservePixelFormat | BitmapCreateOptions.IgnoreColorProfile;
            try
            {
                using (FileStream tmpFile = new FileStream(System.IO.Path.GetDirectoryName(path) + "\\temp.jpg", FileMode.Create))
                using (Stream imageStreamSource = File.Open(path, FileMode.Open, FileAccess.Read))
                {
                    BitmapDecoder decoder = BitmapDecoder.Create(imageStreamSource, createOptions, BitmapCacheOption.None);
                    JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                    encoder.Rotation = rotation;
                    encoder.Frames = decoder.Frames;
                    encoder.Save(tmpFile);
                    tmpFile.Flush();
                }
                // The delete only works because both using blocks have closed their handles.
                // File.Open with an access argument opens without sharing.
                System.IO.File.Delete(path);
                System.IO.File.Move(System.IO.Path.GetDirectoryName(path) + "\\temp.jpg", path);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads and writes the same file. The read stream is closed before the file is reopened
        /// for writing, because its handle is not shared. The cloned first frame is what gets
        /// encoded.
        /// </summary>
        private static void RotateImage(string filename, Rotation rotate)
        {
            BitmapCreateOptions bmo = BitmapCreateOptions.PreservePixelFormat | BitmapCreateOptions.IgnoreColorProfile;
            using (Stream outs = File.Open(filename, FileMode.Open, FileAccess.Read))
            {
                BitmapDecoder decoder = BitmapDecoder.Create(
                    outs,
                    bmo,
                    BitmapCacheOption.None);
                JpegBitmapEncoder towrite = new JpegBitmapEncoder();
                towrite.Rotation = rotate;
                towrite.Frames.Add((BitmapFrame)decoder.Frames[0].Clone());
                outs.Close();
                using (Stream s = File.Open(filename, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    towrite.Save(s);
                    s.Flush();
                }
            }
        }

        private void BuildPhoto(string path)
        {
            _path = path;
            _source = new Uri(path);

            // The whole file is read into memory, so the decoded frame and the thumbnail use this
            // buffer and no handle on the file stays open.
            byte[] arr = File.ReadAllBytes(path);

            MemoryStream ms = new MemoryStream(arr);
            int w = 200;
            int h = 200;

            _image = BitmapFrame.Create(ms);
            // Create Thumbnail
            thumbnail = new BitmapImage();
            thumbnail.BeginInit();

            width = _image.Width;
            height = _image.Height;


            // Only the longer side is limited to 200, and the other side scales to keep the aspect
            // ratio. For example, 4000×3000 decodes at 200×150, while a square image takes the
            // height branch.
            if (_image.Width > _image.Height)
            {
                thumbnail.DecodePixelWidth = w;
            }
            else
            {
                thumbnail.DecodePixelHeight = h;
            }



            // Rewinds the shared stream, which BitmapFrame.Create has already read from, so the
            // thumbnail decodes from the start.
            ms.Seek(0, SeekOrigin.Begin);
            thumbnail.StreamSource = ms;
            thumbnail.CreateOptions = BitmapCreateOptions.None;
            thumbnail.CacheOption = BitmapCacheOption.Default;

            System.Windows.Media.RenderOptions.SetBitmapScalingMode(thumbnail, BitmapScalingMode.NearestNeighbor);
            thumbnail.EndInit();
            thumbnail.Freeze();

            try
            {
                // If the metadata cannot be read, the error is only traced, and Metadata returns
                // null.
                _metadata = new ExifMetadata(_image);
            }
            catch (Exception exc)

            {
                Trace.WriteLine("Error creating ExifMetadata: " + exc.Message);
            }
        }


        public PhotoFile(string path, Rotation rotation)
        {
            if (rotation != Rotation.Rotate0)
            {
                RotateJPEG(path, rotation);
            }
            BuildPhoto(path);
        }
        public PhotoFile(string path)
        {
            BuildPhoto(path);
        }

        public override string ToString()
        {

            return _source.ToString();
        }

        public ExifMetadata Metadata
        {
            get { return _metadata; }
        }
    }
}
