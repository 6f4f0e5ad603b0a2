/*
 * Shows a tree of photo filter categories and turns the user's pick into filter settings.
 * SelectTreeView_Build takes the main window's collections and entity context, adds one header per
 * category bound to its distinct values, then fills the Path and Date branches; the update methods
 * later rebind those headers, finding them by header text. Each selection handler builds a fresh
 * Collection of FilterSetting and sets Filters and FiltersDescription, whose change callbacks
 * raise the bubbling FiltersChanged and FiltersDescriptionChanged routed events for a parent
 * element to handle.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Win32;
using System.Data;
using System.Data.Objects;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FlickrNet;
using Bindable.Linq;
using System.IO;
using System.Reflection;

namespace TagFlo.Views
{
    public partial class SelectionPanel : TreeView
    {
        #region Private properties and methods

        /// <summary>
        /// References to the main window's collections, assigned only in SelectTreeView_Build; the
        /// update and build methods read them, so they are null until that call has run.
        /// </summary>
        private ThreadedObservableCollection<Photo> photoCollection;
        private ThreadedObservableCollection<Path> pathCollection;
        private ThreadedObservableCollection<Tag> tagCollection;
        private ThreadedObservableCollection<PhotoSet> photoSetCollection;
        private ThreadedObservableCollection<SmartSet> smartSetCollection;
        /// <summary>
        /// Entity context used for the Photo Sets and Smart Sets queries and for loading a smart
        /// set's stored filters on selection.
        /// </summary>
        PhotoDBEntities photoEntities;

        /// <summary>
        /// Looks up an embedded PNG by two candidate names and returns its first decoded frame, or
        /// null when neither name matches. Backslashes become dots to follow resource naming: a
        /// type in namespace TagFlo.Views with icon "Icons\picture.png" tries
        /// "TagFlo.Views.Icons.picture.png" first, then the type's simple name in place of the
        /// namespace.
        /// </summary>
        private ImageSource LoadIcon(Type typ, string icon)
        {
            Assembly assembly = Assembly.GetAssembly(typ);
            string resourceName = typ.Namespace + '.' + icon.Replace('\\', '.');
            Stream pngStream = assembly.GetManifestResourceStream(resourceName);
            if (pngStream == null)
            {
                resourceName = typ.Name + '.' + icon.Replace('\\', '.');
                pngStream = assembly.GetManifestResourceStream(resourceName);
            }

            if (pngStream != null)
            {
                PngBitmapDecoder pngDecoder = new PngBitmapDecoder(pngStream,
                            BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
            
                if( (pngDecoder.Frames[0]!=null) && (pngDecoder.Frames[0] != null))
                    return pngDecoder.Frames[0];

                return null;
            }

            return null;
        }
        #endregion

        #region Public properties and methods
        /// <summary>
        /// Holds the filters the current selection stands for; the default is null, and any change
        /// runs OnFiltersChanged.
        /// </summary>
        public static readonly DependencyProperty FiltersProperty =
            DependencyProperty.Register("Filters", typeof(Collection<FilterSetting>), typeof(SelectionPanel),
            new PropertyMetadata(null, OnFiltersChanged));

        public static readonly RoutedEvent FiltersChangedEvent =
            EventManager.RegisterRoutedEvent("FiltersChanged", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(SelectionPanel));

        public event RoutedEventHandler FiltersChanged
        {
            add { AddHandler(FiltersChangedEvent, value); }
            remove { RemoveHandler(FiltersChangedEvent, value); }
        }

        /// <summary>
        /// Static callback required by the property metadata; it forwards the old and new values to
        /// the overridable instance method.
        /// </summary>
        static void OnFiltersChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            SelectionPanel panel = o as SelectionPanel;
            if (panel != null)
                panel.OnFiltersChanged((Collection<FilterSetting>)e.OldValue, (Collection<FilterSetting>)e.NewValue);
        }

        /// <summary>
        /// Raises FiltersChanged whatever the old and new values are, so handlers must read Filters
        /// themselves.
        /// </summary>
        protected virtual void OnFiltersChanged(Collection<FilterSetting> oldValue, Collection<FilterSetting> newValue)
        {
            this.RaiseEvent(new RoutedEventArgs(FiltersChangedEvent, this));
        }

        /// <summary>
        /// Raises FiltersChanged directly, without the property having to change.
        /// </summary>
        void RaiseFilterChangedEvent()
        {
            this.RaiseEvent(new RoutedEventArgs(FiltersChangedEvent, this));
        }

        public Collection<FilterSetting> Filters
        {
            get { return (Collection<FilterSetting>)GetValue(FiltersProperty); }
            set { SetValue(FiltersProperty, value); }
        }
       
        #region FiltersDescription DependencyProperty

        /// <summary>
        /// Human-readable text for the current filter, such as "ISO = 400"; changes run
        /// OnFiltersDescriptionChanged.
        /// </summary>
        public static readonly DependencyProperty FiltersDescriptionProperty =
           DependencyProperty.Register("FiltersDescription", typeof(string), typeof(SelectionPanel),
           new PropertyMetadata(null, OnFiltersDescriptionChanged));

        public static readonly RoutedEvent FiltersDescriptionChangedEvent =
            EventManager.RegisterRoutedEvent("FiltersDescriptionChanged", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(SelectionPanel));

        public event RoutedEventHandler FiltersDescriptionChanged
        {
            add { AddHandler(FiltersDescriptionChangedEvent, value); }
            remove { RemoveHandler(FiltersDescriptionChangedEvent, value); }
        }

        static void OnFiltersDescriptionChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            SelectionPanel panel = o as SelectionPanel;
            if (panel != null)
                panel.OnFiltersDescriptionChanged((string)e.OldValue, (string)e.NewValue);
        }

        /// <summary>
        /// As with Filters, the event carries no values; handlers read FiltersDescription.
        /// </summary>
        protected virtual void OnFiltersDescriptionChanged(string oldValue, string newValue)
        {
            RaiseEvent(new RoutedEventArgs(FiltersDescriptionChangedEvent, this));
        }

        /// <summary>
        /// Raises FiltersDescriptionChanged directly, without a property change.
        /// </summary>
        void RaiseFilterDescriptionChangedEvent()
        {
            RaiseEvent(new RoutedEventArgs(FiltersDescriptionChangedEvent, this));
        }

        public string FiltersDescription
        {
            get { return (string)GetValue(FiltersDescriptionProperty); }
            set { SetValue(FiltersDescriptionProperty, value); }
        }
        #endregion
        #endregion

        #region Constructors 
        public SelectionPanel()
        {
            InitializeComponent();
        }
        #endregion

        #region Misc Methods/Event Handlers

        /// <summary>
        /// Rebinds the value lists of the camera-setting, rating and tag headers by matching on
        /// header text, so these strings must stay identical to the ones used in
        /// SelectTreeView_Build, then rebuilds the Path and Date branches. Unlike the build step,
        /// the lists rebound here are not sorted.
        /// </summary>
        public void SelectTreeView_Update()
        {
            SelectionPanelItem item;

            foreach (object o in Items)
            {
                Type typ = o.GetType();
                if (typ == typeof(SelectionPanelItem))
                {
                    item = (SelectionPanelItem)o;
                    switch (item.HeaderText)
                    {
                        case "ISO":
                            item.ItemsSource = photoCollection.Select(p => p.IsoSpeed.ToString()).Distinct();
                            break;
                        case "Exposure Time":
                            item.ItemsSource = photoCollection.AsBindable().Select(p => p.ExposureTime.ToString()).Distinct();
                            break;
                        case "Focal Length":
                            item.ItemsSource = photoCollection.AsBindable().Select(p => p.FocalLength.ToString()).Distinct();
                            break;
                        case "Lens Aperture":
                            item.ItemsSource = photoCollection.AsBindable().Select(p => p.LensAperture.ToString()).Distinct();
                            break;
                        case "Camera Model":
                            item.ItemsSource = photoCollection.AsBindable().Where(p => p.CameraModel != null).Select(p => p.CameraModel).Distinct();
                            break;
                        case "Rating":
                            item.ItemsSource = new List<string> { "0", "1", "2", "3", "4", "5" };
                            break;
                        case "Tag":
                            item.ItemsSource = tagCollection.AsBindable().Select(tag => tag.TagName).Distinct();
                            break;
                        default:
                            break;
                    }
                }
            }
            DateAndPathItems_Build();
        }

        /// <summary>
        /// Rebinds only the "Photo Sets" header, matched by the same text used in
        /// SelectTreeView_Build, to a fresh query of set names from the entity context.
        /// </summary>
        public void PhotoSetItem_Update()
        {
            SelectionPanelItem item;
            Type typ;
            foreach (object o in this.Items)
            {
                typ = o.GetType();
                if (typ == typeof(SelectionPanelItem))
                {
                    item = o as SelectionPanelItem;
                    if (item.HeaderText == "Photo Sets")
                    {
                        item.ItemsSource = photoEntities.PhotoSets.Select(ps => ps.PhotoSetName).Distinct();
                    }
                }
            }
        }

        /// <summary>
        /// Rebinds only the "Smart Sets" header, matched by the text used in SelectTreeView_Build,
        /// to a fresh query of smart set names.
        /// </summary>
        public void SmartSetItem_Update()
        {
            SelectionPanelItem item;
            Type typ;
            foreach (object o in this.Items)
            {
                typ = o.GetType();
                if (typ == typeof(SelectionPanelItem))
                {
                    item = o as SelectionPanelItem;
                    if (item.HeaderText == "Smart Sets")
                    {
                        item.ItemsSource = photoEntities.SmartSets.Select(s => s.SmartSetName).Distinct();
                    }
                }
            }
        }
        /// <summary>
        /// Binds the Path and Date branches to the folders and photos as they are now.
        /// </summary>
        private void DateAndPathItems_Build()
        {
            //Build Path items
            IEnumerable<HierarchyPath> hiPaths = LinqExtensionMethods.AsPathHierarchy(pathCollection.ToList());
            // The hierarchy is built from a ToList snapshot, so folders added to pathCollection
            // later appear only after this method runs again.
            PathTreeViewItem.ItemsSource = hiPaths;

            //Build Date items
            List<MonthGroup> months = photoCollection.
                ToList().
                GroupBy(p => new { Month = p.DateTaken.Value.ToString("MMMM"), Year = p.DateTaken.Value.Year.ToString(), MonthNum = p.DateTaken.Value.Month }, p => p.DateTaken.Value.ToString("dd MMM yyyy")).
                Select(gr => new MonthGroup() { Month = gr.Key.Month, Year = gr.Key.Year, MonthNum = gr.Key.MonthNum, Dates = gr.Distinct() }).ToList();

            // Groups the month groups by year string; LINQ GroupBy keeps first-seen order, so
            // years and months follow the order of photoCollection, not the calendar. Every photo
            // needs a DateTaken, since Value is read with no null check. Example: photos dated 17,
            // 3 and 17 March 2009 give one MonthGroup "March"/"2009"/3 with Dates "17 Mar 2009"
            // and "03 Mar 2009", inside one YearGroup "2009".
            List<YearGroup> years = months.
                GroupBy(p => new { Year = p.Year }).
                Select(gr => new YearGroup() { Year = gr.Key.Year, MonthGroups = gr }).
                ToList();

            // The tree shows years, then months, then day strings; DateItemSelected tells these
            // levels apart by the type of the selected item.
            DateTreeViewItem.ItemsSource = years;
        }

        /// <summary>
        /// Must be called once before the update methods or any selection, because it stores the
        /// collections and context they use. Each call appends a new set of headers to Items.
        /// </summary>
        public void SelectTreeView_Build(MainWindow mainWindow)
        {
            photoCollection = mainWindow.photoCollection;
            pathCollection = mainWindow.pathCollection;
            tagCollection = mainWindow.tagCollection;
            photoSetCollection = mainWindow.photoSetCollection;
            smartSetCollection = mainWindow.smartSetCollection;
            photoEntities = mainWindow.photoEntities;
            SelectionPanelItem spItem;

            // All four camera-setting headers share this icon; later categories switch to their
            // own.
            Uri imageSource = new Uri("pack://application:,,,/Icons/picture.png", UriKind.Absolute);

            // Sorting by the numeric value before ToString keeps numeric order: ISO 1600, 100, 200
            // lists as 100, 200, 1600, where a string sort would give 100, 1600, 200; Distinct
            // then drops repeats.
            spItem = new SelectionPanelItem("ISO", imageSource);
            // WPF passes the element a handler is attached to as sender, so
            // SelectionPanelItemSelected receives this header and takes the filter name from its
            // HeaderText.
            spItem.AddHandler(SelectionPanelItem.SelectedEvent, new RoutedEventHandler(SelectionPanelItemSelected));

            //Build ISO items
            spItem.ItemsSource = photoCollection.OrderBy(p => p.IsoSpeed).Select(p => p.IsoSpeed.ToString()).Distinct();
            spItem.ItemTemplate = (DataTemplate)this.Resources["IsoSpeedTemplate"];
            this.Items.Add(spItem);

            spItem = new SelectionPanelItem("Exposure Time", imageSource);
            spItem.AddHandler(SelectionPanelItem.SelectedEvent, new RoutedEventHandler(SelectionPanelItemSelected));

            spItem.ItemsSource = photoCollection.OrderBy(p => p.ExposureTime).AsBindable().Select(p => p.ExposureTime.ToString()).Distinct();
            spItem.ItemTemplate = (DataTemplate)this.Resources["ExposureTimeTemplate"];
            this.Items.Add(spItem);

            spItem = new SelectionPanelItem("Focal Length", imageSource);
            spItem.AddHandler(SelectionPanelItem.SelectedEvent, new RoutedEventHandler(SelectionPanelItemSelected));

            spItem.ItemsSource = photoCollection.OrderBy(p => p.FocalLength).AsBindable().Select(p => p.FocalLength.ToString()).Distinct();
            spItem.ItemTemplate = (DataTemplate)this.Resources["FocalLengthTemplate"];
            this.Items.Add(spItem);

            spItem = new SelectionPanelItem("Lens Aperture", imageSource);
            spItem.AddHandler(SelectionPanelItem.SelectedEvent, new RoutedEventHandler(SelectionPanelItemSelected));

            spItem.ItemsSource = photoCollection.OrderBy(p => p.LensAperture).AsBindable().Select(p => p.LensAperture.ToString()).Distinct();
            spItem.ItemTemplate = (DataTemplate)this.Resources["LensApertureTemplate"];
            this.Items.Add(spItem);
            //Build Camera items
            imageSource = new Uri("pack://application:,,,/Icons/camera.png", UriKind.Absolute);
            spItem = new SelectionPanelItem("Camera Model", imageSource);
            spItem.AddHandler(SelectionPanelItem.SelectedEvent, new RoutedEventHandler(SelectionPanelItemSelected));
            // Photos with no camera model are left out here, as in SelectTreeView_Update, so the
            // list never shows a blank entry.
            spItem.ItemsSource = photoCollection.Where(p => p.CameraModel != null).OrderBy(p => p.CameraModel).AsBindable().Select(p => p.CameraModel).Distinct();
            spItem.ItemTemplate = (DataTemplate)this.Resources["CameraModelTemplate"];
            this.Items.Add(spItem);
            //Build Rating items            
            imageSource = new Uri("pack://application:,,,/Icons/star.png", UriKind.Absolute);
            spItem = new SelectionPanelItem("Rating", imageSource);
            spItem.AddHandler(SelectionPanelItem.SelectedEvent, new RoutedEventHandler(SelectionPanelItemSelected));
            // Ratings are a fixed list from 0 to 5, shown whether or not any photo has that
            // rating.
            spItem.ItemsSource = new List<string> { "0", "1", "2", "3", "4", "5" };
            spItem.ItemTemplate = (DataTemplate)this.Resources["RatingTemplate"];
            this.Items.Add(spItem);
            //Build Tag items            
            imageSource = new Uri("pack://application:,,,/Icons/tag_blue.png", UriKind.Absolute);
            spItem = new SelectionPanelItem("Tag", imageSource);
            spItem.AddHandler(SelectionPanelItem.SelectedEvent, new RoutedEventHandler(SelectionPanelItemSelected));
            // Unlike the headers above, the Tag header sets no ItemTemplate, so its names use the
            // tree's default item display.
            spItem.ItemsSource = tagCollection.AsBindable().Select(t => t.TagName).Distinct();
            this.Items.Add(spItem);

            //Build Photo Set items
            imageSource = new Uri("pack://application:,,,/Icons/folder_image.png", UriKind.Absolute);
            spItem = new SelectionPanelItem("Photo Sets", imageSource);
            spItem.AddHandler(SelectionPanelItem.SelectedEvent, new RoutedEventHandler(SelectionPanelItemSelected));
            // Set names come from a query on the entity context, not from photoSetCollection.
            spItem.ItemsSource = photoEntities.PhotoSets.Select(ps => ps.PhotoSetName).Distinct();
            this.Items.Add(spItem);

            //Build Smart Set items
            imageSource = new Uri("pack://application:,,,/Icons/folder_lightbulb.png", UriKind.Absolute);
            spItem = new SelectionPanelItem("Smart Sets", imageSource);
            // Smart Sets gets its own handler, because one selected name expands into all the
            // filters stored for that set.
            spItem.AddHandler(SelectionPanelItem.SelectedEvent, new RoutedEventHandler(SmartSetSelected));
            spItem.ItemsSource = photoEntities.SmartSets.Select(s => s.SmartSetName).Distinct();
            this.Items.Add(spItem);

            // The Path and Date branches are filled before their handlers are attached; both
            // handlers filter on the type of SelectedItem, so header selections produce no
            // filters.
            DateAndPathItems_Build();
            PathTreeViewItem.AddHandler(SelectionPanelItem.SelectedEvent, new RoutedEventHandler(PathSelected));
            DateTreeViewItem.AddHandler(SelectionPanelItem.SelectedEvent, new RoutedEventHandler(DateItemSelected));
        }

        /// <summary>
        /// The type of the selected node sets how many filters are produced: a day string gives
        /// Day, Month and Year, a MonthGroup gives Month and Year, a YearGroup gives Year alone.
        /// Filters is set before FiltersDescription here, so FiltersChanged handlers see the
        /// previous description.
        /// </summary>
        void DateItemSelected(object sender, RoutedEventArgs e)
        {
            FilterSetting fs;
            Collection<FilterSetting> filters = new Collection<FilterSetting>();
            if (SelectedItem.GetType() == typeof(string))
            {
                string SelectedDate = (string)this.SelectedItem;
                DateTime date;

                // The string was produced as "dd MMM yyyy" under the current culture and is parsed
                // under the same culture: "17 Mar 2009" yields Day "17", Month "3", Year "2009".
                // The TryParse result is not checked, so an unparsed string leaves date at
                // DateTime.MinValue and the filters read 1, 1 and 1.
                System.DateTime.TryParse(SelectedDate, out date);
                fs = new FilterSetting("Day");
                fs.FilterValue = date.Day.ToString();
                fs.FilterComparison = "is";
                filters.Add(fs);
                fs = new FilterSetting("Month");
                fs.FilterValue = date.Month.ToString();
                fs.FilterComparison = "is";
                filters.Add(fs);
                fs = new FilterSetting("Year");
                fs.FilterValue = date.Year.ToString();
                fs.FilterComparison = "is";
                filters.Add(fs);

                this.Filters = filters;
                this.FiltersDescription = "Date = " + this.SelectedItem;
            }
            if (SelectedItem.GetType() == typeof(MonthGroup))
            {
                MonthGroup mGroup = (MonthGroup)SelectedItem;
                fs = new FilterSetting("Month");
                // Filters on the month number, while the description uses the month name, such as
                // "Month = March, 2009".
                fs.FilterValue = mGroup.MonthNum.ToString();
                fs.FilterComparison = "is";
                filters.Add(fs);
                fs = new FilterSetting("Year");
                fs.FilterValue = mGroup.Year;
                fs.FilterComparison = "is";
                filters.Add(fs);

                this.Filters = filters;
                this.FiltersDescription = "Month = " + mGroup.Month + ", " + mGroup.Year;
            }
            if (SelectedItem.GetType() == typeof(YearGroup))
            {
                YearGroup yGroup = (YearGroup)SelectedItem;
                fs = new FilterSetting("Year");
                fs.FilterValue = yGroup.Year;
                fs.FilterComparison = "is";
                filters.Add(fs);

                this.Filters = filters;
                this.FiltersDescription = "Year = " + yGroup.Year;
            }
        }

        /// <summary>
        /// Publishes an empty filter collection with the description "All Photos"; a new collection
        /// is created so the Filters property always changes and its event fires.
        /// </summary>
        void AllPhotosSelected(object sender, RoutedEventArgs e)
        {
            Collection<FilterSetting> filters = new Collection<FilterSetting>();
            this.FiltersDescription = "All Photos";
            this.Filters = filters;
        }

        /// <summary>
        /// Only string leaves produce a filter; selecting the header itself does nothing. The
        /// header text becomes the filter name: picking "400" under ISO gives filter "ISO" is "400"
        /// and description "ISO = 400". The description is set before Filters, so FiltersChanged
        /// handlers already see the new text.
        /// </summary>
        void SelectionPanelItemSelected(object sender, RoutedEventArgs e)
        {
            if (SelectedItem.GetType() == typeof(string))
            {
                FilterSetting fs;
                Collection<FilterSetting> filters = new Collection<FilterSetting>();
                SelectionPanelItem selectedHeader = (SelectionPanelItem)sender;
                fs = new FilterSetting(selectedHeader.HeaderText);
                fs.FilterValue = (string)SelectedItem;
                fs.FilterComparison = "is";
                filters.Add(fs);
                this.FiltersDescription = selectedHeader.HeaderText + " = " + SelectedItem;
                this.Filters = filters;
            }
        }

        /// <summary>
        /// Collects the PathID of a folder and of all its descendants, children first, each
        /// prefixed by a comma. Example: folder 5 with children 7 and 9, where 9 has child 12,
        /// returns ",7,12,9,5".
        /// </summary>
        private string PathChild(HierarchyPath hPath)
        {
            string strChilds = "";
            foreach (HierarchyPath path in hPath.Childs)
            {
                strChilds += PathChild(path);
            }

            return strChilds + "," + hPath.Path.PathID.ToString();
        }

        void PathSelected(object sender, RoutedEventArgs e)
        {
            // Selecting the Path header itself selects no folder.
            if (SelectedItem.GetType() != typeof(HierarchyPath)) return;
            FilterSetting fs;
            Collection<FilterSetting> filters = new Collection<FilterSetting>();

            fs = new FilterSetting("Path");
            HierarchyPath h = (HierarchyPath)SelectedItem;
            // Trimming the leading comma turns ",7,12,9,5" into "7,12,9,5", the list the "in"
            // comparison matches against, so a folder selection also covers every subfolder.
            fs.FilterValue = PathChild(h).TrimStart(new char[] { ',' });   
            fs.FilterComparison = "in";
            filters.Add(fs);
            this.FiltersDescription = "Path = " + h.Path.FullPath;
            this.Filters = filters;
        }

        /// <summary>
        /// Unlike the other handlers it checks no type, so SelectedItem must already be a string or
        /// the cast throws.
        /// </summary>
        void TagSelected(object sender, RoutedEventArgs e)
        {
            
            FilterSetting fs;
            Collection<FilterSetting> filters = new Collection<FilterSetting>();
            fs = new FilterSetting("Tag");
            fs.FilterValue = (string)SelectedItem;
            fs.FilterComparison = "is";
            filters.Add(fs);
            this.FiltersDescription = "Tag = " + SelectedItem;
            this.Filters = filters;
        }

        void SmartSetSelected(object sender, RoutedEventArgs e)
        {
            if (SelectedItem.GetType() == typeof(string))
            {
                string selectedSmartSet = (string)SelectedItem;
                // Loads the named set with its stored filters in one query, passing the name as a
                // parameter. First throws if no set has that name; with duplicate names, the first
                // match is used.
                SmartSet selectedSet = photoEntities.SmartSets.Include("SmartSetFilters").Where("it.SmartSetName = @name", new ObjectParameter("name", selectedSmartSet)).First();
                FilterSetting fs;
                Collection<FilterSetting> filters = new Collection<FilterSetting>();
                // Copies each stored filter's type, value and comparison unchanged; a set with no
                // stored filters publishes an empty collection.
                foreach (SmartSetFilter sSetFilter in selectedSet.SmartSetFilters)
                {
                    fs = new FilterSetting(sSetFilter.FilterType);
                    fs.FilterValue = sSetFilter.FilterValue;
                    fs.FilterComparison = sSetFilter.ComparisonType;
                    filters.Add(fs);
                }

                this.FiltersDescription = "Smart Set = " + SelectedItem;
                this.Filters = filters;
            }
        }
        #endregion
    }
}
