/*
 * Holds a single sort-key string for a photo collection. Every time it is set, it raises
 * PropertyChanged, so bound views can re-sort.
 */
using System.ComponentModel;

namespace TagFlo
{
    public class PhotoCollectionOrderBy : INotifyPropertyChanged
    {
        private string _OrderBy;

        public string OrderBy
        {
            get { return _OrderBy; }
            set
            {
                // No equality check is made, so setting the same value still raises the event.
                _OrderBy = value;
                NotifyChanged("OrderBy");
            }
        }
        #region INotifyPropertyChanged Members

        private void NotifyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

    }
}
