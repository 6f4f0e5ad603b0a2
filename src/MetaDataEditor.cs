/*
 * Keeps one photo's tags, title, subject, comment and rating in step between a SQL Server Compact
 * database and the metadata stored in the image file. The constructor loads the photo's PhotoTable
 * rows and the whole TagTable into a DataSet. Edit first writes the change to those tables, then
 * tries to write the file's metadata in place. If that fails, Edit re-encodes the JPEG with extra
 * padding into temp.jpg beside it and swaps that copy in for the original. The database and file
 * steps share the element names "Tag", "Title", "Subject", "Comment" and "Rating", and the same
 * value.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Media.Imaging;
using System.Data;
using System.Data.SqlServerCe;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TagFlo
{
    internal class MetaDataEditor
    {
        SqlCeConnection conn;
        /// <summary>
        /// Each adapter keeps the update commands its command builder generated, so the same
        /// instance that filled a table must be the one that updates it.
        /// </summary>
        SqlCeDataAdapter photoAdapter;
        SqlCeDataAdapter tagAdapter;
        private string path;
        /// <summary>
        /// Holds "PhotoTable", with only the rows whose Path matches this photo, and "TagTable",
        /// with every row. ChangeSqlValue edits these tables in memory before pushing them back.
        /// </summary>
        private DataSet dataSet;
        /// <summary>
        /// Written as the padding value into three metadata blocks by EditFullCopy, so a re-encoded
        /// file has room left for later in-place writes.
        /// </summary>
        private uint paddingAmount = 1048;
        private string fileName = "SQLPhotoDB.sdf";
        private string password = "";

        string ConnectString()
        {
            string cs = String.Format("DataSource=\"{0}\"; Password='{1}'",fileName,password);
            return cs;
        }

        public MetaDataEditor(string p, SqlCeConnection c)
        {
            path = p;
            conn = c;
            SqlDataSet();
        }

        ~MetaDataEditor()
        {
        }

        /// <summary>
        /// Called by the constructor, and it must run before any edit because it creates both
        /// adapters and the DataSet. Calling it again discards any in-memory changes and reloads
        /// from the database.
        /// </summary>
        public void SqlDataSet()
        {
            // The connection is shared with the caller. It is only opened here and never closed by
            // this class.
            if (conn.State == ConnectionState.Closed)
            {
                conn.Open();
            }

            // Create a DataSet and load data into it.
            dataSet = new DataSet();
            SqlCeCommand selectPhotoCommand = new SqlCeCommand(
                "SELECT * FROM PhotoTable WHERE Path=@Path", conn);
            // The parameter is declared as NVarChar of size 256 and takes the value of path. The
            // SELECT * with a key lets the command builder derive the UPDATE, INSERT and DELETE
            // commands.
            selectPhotoCommand.Parameters.Add("@Path", System.Data.SqlDbType.NVarChar, 256, "Path");

            selectPhotoCommand.Parameters["@Path"].Value = path;

            photoAdapter = new SqlCeDataAdapter();

            photoAdapter.SelectCommand = selectPhotoCommand;

            // Set Adapter for updates
            SqlCeCommandBuilder photoCommandBuilder = new SqlCeCommandBuilder(photoAdapter);
            // Bracket quoting lets the generated commands use column names such as Path, Tag and
            // Comment as plain identifiers.
            photoCommandBuilder.QuotePrefix = "[";
            photoCommandBuilder.QuoteSuffix = "]";

            photoAdapter.Fill(dataSet, "PhotoTable");

            // This loads every tag row for every photo, not just this one. New rows added in
            // ChangeSqlValue are appended to it.
            tagAdapter = new SqlCeDataAdapter("SELECT * FROM TagTable", conn);

            SqlCeCommandBuilder tagCommandBuilder = new SqlCeCommandBuilder(tagAdapter);
            tagCommandBuilder.QuotePrefix = "[";
            tagCommandBuilder.QuoteSuffix = "]";

            tagAdapter.Fill(dataSet, "TagTable");
        }

        /// <summary>
        /// Applies one change to the cached rows and writes both tables back. Any element name not
        /// listed changes nothing, but both Update calls still run.
        /// </summary>
        private void ChangeSqlValue(string element, object value)
        {
            switch (element)
            {
                case "Tag":
                    string[] seperator = { ", " };
                    // Requires at least one PhotoTable row for path. Only the first row is read
                    // and written.
                    string oldTags = dataSet.Tables["PhotoTable"].Rows[0]["Tags"].ToString();

                    // Tags are kept as one ", "-joined string. For example, old "a, b, " and new
                    // "b, c" give tags [a, b] and newTags [b, c].
                    string[] newTags = (value as string).Split(seperator, StringSplitOptions.RemoveEmptyEntries);
                    List<string> tags = new List<string>(oldTags.Split(seperator, StringSplitOptions.RemoveEmptyEntries));

                    foreach (string t in
                        newTags)
                    {
                        // find tag in current tag string
                        if (!tags.Contains(t))
                        {
                            // The match is exact and case-sensitive, so "c" and "C" are both kept.
                            // A tag repeated within value is added only once, because the first
                            // copy is already in tags when the second is checked. Tags are only
                            // ever added here, never removed.
                            tags.Add(t);

                            // add tag as row in TagTable if not there already
                            DataRow TagTableRow = dataSet.Tables["TagTable"].NewRow();
                            // A TagTable row is created only for a tag that was new to this
                            // photo's Tags string. The INSERT happens at the tagAdapter.Update
                            // below.
                            TagTableRow["Path"] = path;
                            TagTableRow["Tag"] = t;
                            dataSet.Tables["TagTable"].Rows.Add(TagTableRow);

                        }
                    }
                    string sTags = "";

                    try
                    {
                        foreach (string s in
                              tags)
                        {
                            // Each tag is followed by ", ", so the example gives "a, b, c, ". The
                            // trailing separator is dropped on the next read because of
                            // RemoveEmptyEntries.
                            sTags = sTags + s + ", ";
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine("Error creating Tag string: " + sTags + " Error: " + e.Message);
                    }

                    tags.ToString();
                    dataSet.Tables["PhotoTable"].Rows[0]["Tags"] = sTags;

                    break;




                case "Title":
                    dataSet.Tables["PhotoTable"].Rows[0]["Title"] = value as string;
                    break;


                case "Subject":
                    dataSet.Tables["PhotoTable"].Rows[0]["Subject"] = value as string;
                    break;


                case "Comment":
                    dataSet.Tables["PhotoTable"].Rows[0]["Comment"] = value as string;
                    break;


                case "Rating":
                    // The unboxing cast requires a boxed int. Any other boxed type throws
                    // InvalidCastException.
                    dataSet.Tables["PhotoTable"].Rows[0]["Rating"] = (int)value;
                    break;
            }

            // The photo row is written before the tag rows. Each Update sends only rows whose
            // state changed since the last fill or update.
            photoAdapter.Update(dataSet.Tables["PhotoTable"]);

            tagAdapter.Update(dataSet.Tables["TagTable"]);
        }
        /// <summary>
        /// Applies the same element names to image metadata, but changes only the in-memory
        /// metadata object. The caller saves it. As in ChangeSqlValue, new tags are merged into the
        /// existing keywords by exact match and never removed.
        /// </summary>
        private void ChangeValue(BitmapMetadata meta, string element, object value)
        {
            switch (element)
            {
                case "Tag":
                    string[] seperator = { ", " };
                    List<string> tags;

                    // A file without keywords reports null, so an empty list is used and the new
                    // tags become the whole set.
                    if (meta.Keywords != null)
                        tags = (new List<string>(meta.Keywords));
                    else
                        tags = (new List<string>());


                    string[] newTags = (value as string).Split(seperator, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string t in
                        newTags)
                    {
                        // find tag in current tag string
                        if (!tags.Contains(t))
                        {
                            tags.Add(t);
                        }
                    }
                    string sTags = "";

                    try
                    {
                        foreach (string s in
                              tags)
                        {
                            sTags = sTags + s + ", ";
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine("Error creating Tag string: " + sTags + " Error: " + e.Message);
                    }

                    // The keyword list is stored as a list, not as a joined string, so no
                    // separators reach the file.
                    meta.Keywords = new ReadOnlyCollection<string>(tags);
                    break;


                case "Title":
                    meta.Title = value as string;
                    break;


                case "Subject":
                    meta.Subject = value as string;
                    break;


                case "Comment":
                    meta.Comment = value as string;
                    break;


                case "Rating":
                    // Rating takes a boxed int, just as in ChangeSqlValue.
                    meta.Rating = (int)value;
                    break;
            }
        }

        /// <summary>
        /// Writes the metadata into the existing file without re-encoding pixels. TrySave returns
        /// false when the file lacks room for it. An exception from TrySave is logged and counts as
        /// a failure. The stream is closed before returning, or throwing, so Edit can replace the
        /// file.
        /// </summary>
        private bool EditInplace(string element, object value)
        {
            bool success = false;
            FileStream stream = File.Open(path, FileMode.Open,
                                          FileAccess.ReadWrite);
            try
            {
                BitmapDecoder decoder = BitmapDecoder.Create(stream,
                                                 BitmapCreateOptions.None,
                                                 BitmapCacheOption.Default);
                // Only the first frame's metadata is edited, because the writer is tied to that
                // frame.
                InPlaceBitmapMetadataWriter photoMeta = decoder.Frames[0].CreateInPlaceBitmapMetadataWriter();

                ChangeValue(photoMeta, element, value);

                try
                {
                    // An unknown element leaves the metadata unchanged, and TrySave is still
                    // called.
                    if (photoMeta.TrySave())
                        success = true;
                    else
                        success = false;
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                }
            }
            finally
            {
                stream.Close();
            }
            return success;
        }

        /// <summary>
        /// Re-encodes the photo into temp.jpg beside it, with padding so later in-place edits have
        /// room. For a non-JPEG it returns false without writing temp.jpg. The stream is closed
        /// however it ends.
        /// </summary>
        private bool EditFullCopy(string element, object value)
        {
            FileStream stream = File.Open(path, FileMode.Open, FileAccess.ReadWrite);
            try
            {
                // PreservePixelFormat and IgnoreColorProfile keep the decoded pixels as stored, so
                // the re-encoded frame does not convert its format or colour.
                BitmapCreateOptions createOptions = BitmapCreateOptions.PreservePixelFormat | BitmapCreateOptions.IgnoreColorProfile;

                BitmapDecoder photoDecoder = BitmapDecoder.Create(stream, createOptions, BitmapCacheOption.Default);

                // The check looks for "jpg" among the decoder's extensions, which come back as one
                // comma-separated string. For example, ".jpeg,.jpe,.jpg,.jfif,.exif" passes.
                if (!photoDecoder.CodecInfo.FileExtensions.Contains("jpg"))
                {
                    Trace.WriteLine("The file you passed in is not a JPEG.");
                    return false;
                }

                JpegBitmapEncoder photoEncoder = new JpegBitmapEncoder();

                // Metadata from a decoded frame is frozen, so a clone is needed before it can be
                // changed.
                BitmapMetadata photoMeta = photoDecoder.Frames[0].Metadata.Clone() as BitmapMetadata;

                // Set padding for more metadata space
                photoMeta.SetQuery("/app1/ifd/PaddingSchema:Padding", paddingAmount);
                photoMeta.SetQuery("/app1/ifd/exif/PaddingSchema:Padding", paddingAmount);
                photoMeta.SetQuery("/xmp/PaddingSchema:Padding", paddingAmount);

                ChangeValue(photoMeta, element, value);

                // Create the new photo and copy the thumbnail and color data from the 
                // original to preserve those features exactly 
                BitmapFrame photoFrame = BitmapFrame.Create(photoDecoder.Frames[0],
                                                            photoDecoder.Frames[0].Thumbnail,
                                                            photoMeta,
                                                            photoDecoder.Frames[0].ColorContexts);

                photoEncoder.Frames.Add(photoFrame);

                // Any earlier temp.jpg in the photo's folder is overwritten. The encoder still
                // reads from the original stream here, which is why that stream is closed only in
                // the finally block.
                using (Stream tmpStream = File.Open(System.IO.Path.GetDirectoryName(path) + "\\temp.jpg", FileMode.Create, FileAccess.ReadWrite))
                {
                    photoEncoder.Save(tmpStream);
                }

                // The original file is left untouched. Replacing it is left to Edit.
                return true;
            }
            finally
            {
                stream.Close();
            }
        }

        /// <summary>
        /// The database change is written first and is kept even if both file writes fail. The file
        /// is replaced only when in-place writing fails and the full copy succeeds.
        /// </summary>
        public void Edit(string element, object value)
        {
            ChangeSqlValue(element, value);
            bool success = EditInplace(element, value);
            if (!success)
            {
                Trace.WriteLine("Edit inplace failed on file");
                // A non-JPEG ends the edit here, with the file unchanged.
                if (!EditFullCopy(element, value))
                    return;
                if (File.Exists(path))
                    File.Delete(path);
                // This depends on EditFullCopy having closed its stream, so the original can be
                // deleted and temp.jpg moved into its name.
                File.Move(System.IO.Path.GetDirectoryName(path) + "\\temp.jpg", path);
            }
        }
            
        }
    }
