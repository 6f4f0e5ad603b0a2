/*
 * Holds the view-model data for browsing photos by year and month and for showing folders as a
 * tree. YearGroup raises PropertyChanged from both setters, so a bound view refreshes when its
 * year or month list is replaced. LinqExtensionMethods turns a flat list of Path objects into
 * nested HierarchyPath nodes by matching each folder's Parent.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace TagFlo.Views
{
    public class YearGroup :INotifyPropertyChanged
    {
        private string year;
        private IEnumerable<MonthGroup> monthGroups;

        public string Year
        {
            get { return year; }
            set
            {
                year = value;
                NotifyChanged("Year");
            }
        }
        
        public IEnumerable<MonthGroup> MonthGroups
        {
            get { return monthGroups; }
            set
            {
                monthGroups = value;
                NotifyChanged("MonthGroups");
            }
        }

        private void NotifyChanged(string propName)
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }


    public class MonthGroup : INotifyPropertyChanged
    {
        /// <summary>
        /// These auto-properties raise no PropertyChanged, so changes made after binding are not
        /// signalled to the view.
        /// </summary>
        public int MonthNum
        {
            get;
            set;
            
        }

        public string Month
        {
            get;
            set;
        }

        public string Year
        {
            get;
            set;
        }

        public IEnumerable<string> Dates
        {
            get;
            set;
        }

        private void NotifyChanged(string propName)
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }


    /// <summary>
    /// One folder of the folder tree with its sub-folders.
    /// </summary>
    public class HierarchyPath
    {
        public Path Path
        {
            get;
            set;
        }

        public IEnumerable<HierarchyPath> Childs
        {
            get;
            set;
        }
    }

    public static class LinqExtensionMethods
    {
        /// <summary>
        /// Turns the flat list of folders into a tree: the folders without a parent are the roots,
        /// and each folder's sub-folders are its Childs.
        /// </summary>
        public static IEnumerable<HierarchyPath> AsPathHierarchy(this IEnumerable<Path> paths)
        {
            return AsPathHierarchy(paths, null);
        }

        /// <summary>
        /// Returns the folders whose Parent equals the given one, each with its own sub-tree built
        /// by recursion. For example, A with no parent, B under A and C under B give one root A,
        /// whose Childs hold B, whose Childs hold C.
        /// </summary>
        private static IEnumerable<HierarchyPath> AsPathHierarchy(IEnumerable<Path> paths, Path parent)
        {
            // ToList builds every level at once, and each level scans the whole list again. A
            // folder whose parent chain never reaches null never appears in the tree.
            return paths.Where(p => p.Parent == parent).
                Select(p => new HierarchyPath() { Path = p, Childs = AsPathHierarchy(paths, p) }).
                ToList();
        }
    }
}
