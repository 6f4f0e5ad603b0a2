/*
 * Holds the program's settings and reads and writes them as XML through XmlSerializer: included
 * and excluded directory lists, Flickr-named strings, a maximum edge and a version. Save and Load
 * are static and each handles a whole file in one call.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.IO;

namespace TagFlo
{
    [Serializable]
    public class Configuration
    {
        public Configuration()
        {
            // A new instance starts at version 1. Load keeps that value only when the file has no
            // Version element, because XmlSerializer runs this constructor before it sets the
            // members found in the XML.
            _Version = 1;
        }

        public static void Save(string file, Configuration c)
        {
	        XmlSerializer x = new XmlSerializer(c.GetType());

	        StreamWriter writer = File.CreateText(file);
	        x.Serialize(writer, c);
	        writer.Flush();
	        writer.Close();
        }

        public static Configuration Load(string file)
        {
	        XmlSerializer x = new XmlSerializer(typeof(Configuration));

	        StreamReader reader = File.OpenText(file);
            Configuration c;
            try
            {
                c = (Configuration)x.Deserialize(reader);
            }
            finally
            {
                reader.Close();
            }

	        return c;
        }

        private int _Version;

        public int Version
        {
            get { return _Version; }
            set { _Version = value; }
        }
        /// <summary>
        /// XmlSerializer writes these public fields and the Version property. The private _Version
        /// is reached only through Version.
        /// </summary>
        public Collection<string> IncludedDirectorys = new Collection<string>();

        public Collection<string> ExcludedDirectorys = new Collection<string>();
        public string FlickrUserId;
        public string FlickrUsername;
        public string FlickerToken;

        public int MaxEdge;


        
    }
}
