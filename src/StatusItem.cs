/*
 * Bundles a status update type with its text and, optionally, an image as raw bytes; all three are
 * set only through a constructor and exposed read-only.
 */
using System.Windows;
using System.Drawing.Imaging;
using System.Windows.Threading;

namespace TagFlo
{
    internal class StatusItem
    {
        private StatusUpdateType updateType;
        private string text;
        private byte[] imageArray;

        /// <summary>
        /// Text-only update: ImageArray stays null, so readers must check it before using the
        /// bytes.
        /// </summary>
        public StatusItem(StatusUpdateType ut, string t)
        {
            this.updateType = ut;
            this.text = t;
            this.imageArray = null;
        }

        public StatusItem(StatusUpdateType ut, string t, byte[] ba)
        {
            this.updateType = ut;
            this.text = t;
            this.imageArray = ba;
        }

        #region Getters/Setters
        public string Text
        {
            get { return this.text; }
        }
        public byte[] ImageArray
        {
            get { return this.imageArray; }
        }
        public StatusUpdateType UpdateType
        {
            get { return this.updateType; }
        }
        #endregion
    }
}
