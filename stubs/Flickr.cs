// Stand-in for the FlickrNet library, which no registry here serves. Flickr's servers can't be
// reached: sign-in only accepts frobs this stand-in issued, and uploads are copied into a local
// folder that stands for the user's photostream (see PhotostreamFolder), each with a .txt file
// beside it holding its title, description and tags.
using System;
using System.Collections.Generic;
using System.IO;

namespace FlickrNet
{
    public enum AuthLevel { None, Read, Write, Delete }

    public class FlickrException : Exception
    {
        public FlickrException(string message) : base(message)
        {
        }
    }

    public class AuthUser
    {
        public string UserId { get; set; }
        public string Username { get; set; }
    }

    public class Auth
    {
        public string Token { get; set; }
        public AuthUser User { get; set; }
    }

    public class UploadProgressEventArgs : EventArgs
    {
        public UploadProgressEventArgs(long bytes)
        {
            Bytes = bytes;
        }

        public long Bytes { get; private set; }
    }

    public class Flickr
    {
        public delegate void UploadProgressHandler(object sender, UploadProgressEventArgs e);

        public event UploadProgressHandler OnUploadProgress;

        private static readonly HashSet<string> issuedFrobs = new HashSet<string>();

        public static bool CacheDisabled { get; set; }

        /// <summary>
        /// %LOCALAPPDATA%\FlickrStandIn\photostream: where uploads land.
        /// </summary>
        public static string PhotostreamFolder
        {
            get
            {
                return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "FlickrStandIn", "photostream");
            }
        }

        public Flickr(string apiKey, string sharedSecret)
            : this(apiKey, sharedSecret, null)
        {
        }

        public Flickr(string apiKey, string sharedSecret, string token)
        {
            AuthToken = token;
        }

        public string AuthToken { get; set; }

        public string AuthGetFrob()
        {
            string frob = Guid.NewGuid().ToString("N");
            lock (issuedFrobs)
            {
                issuedFrobs.Add(frob);
            }
            return frob;
        }

        /// <summary>
        /// There is no sign-in page to open: the address given is the local photostream folder.
        /// </summary>
        public string AuthCalcUrl(string frob, AuthLevel level)
        {
            Directory.CreateDirectory(PhotostreamFolder);
            return new Uri(PhotostreamFolder).AbsoluteUri;
        }

        public Auth AuthGetToken(string frob)
        {
            lock (issuedFrobs)
            {
                if (frob == null || !issuedFrobs.Remove(frob))
                {
                    throw new FlickrException("Invalid frob");
                }
            }
            Auth auth = new Auth();
            auth.Token = Guid.NewGuid().ToString("N");
            auth.User = new AuthUser();
            auth.User.UserId = Environment.UserName;
            auth.User.Username = Environment.UserName;
            return auth;
        }

        /// <summary>
        /// Copies the file into the photostream folder under a new name and returns that name as
        /// the photo's id.
        /// </summary>
        public string UploadPicture(string filename, string title, string description, string tags,
            bool isPublic, bool isFamily, bool isFriend)
        {
            if (String.IsNullOrEmpty(AuthToken))
            {
                throw new FlickrException("Not signed in");
            }
            Directory.CreateDirectory(PhotostreamFolder);
            string photoId = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string target = System.IO.Path.Combine(PhotostreamFolder, photoId + System.IO.Path.GetExtension(filename));

            using (FileStream input = File.OpenRead(filename))
            using (FileStream output = File.Create(target))
            {
                byte[] buffer = new byte[65536];
                long sent = 0;
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, read);
                    sent += read;
                    if (OnUploadProgress != null)
                    {
                        OnUploadProgress(this, new UploadProgressEventArgs(sent));
                    }
                }
            }
            File.WriteAllLines(System.IO.Path.ChangeExtension(target, ".txt"), new string[] {
                "Title: " + title, "Description: " + description, "Tags: " + tags });
            return photoId;
        }
    }
}
