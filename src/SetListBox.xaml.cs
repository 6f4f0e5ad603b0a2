/*
 * A ListBox that shows the photos of one chosen photo set and adds dropped photos to that set,
 * saving through the main window's entity context. OnInit takes that context and loads every set
 * with its photos into a collection bound to the template's combo box. Picking a set there makes
 * it current and binds DataContext to its Photos. Return in the combo box offers to create a set
 * from the typed text, and the remove button deletes the current set. Both of these raise
 * PhotoSetChange. A drop is accepted only as Photo[] and only while a set is current.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Windows.Input;

namespace TagFlo
{
    /// <summary>
    /// Reads the Path and Thumbnail columns of a data row. A Thumbnail that is not a byte array,
    /// including a database null, makes the cast throw.
    /// </summary>
    public class SetListBoxItem
    {
        public SetListBoxItem(DataRowView row)
        {
            Path = row["Path"].ToString();
            Thumbnail = (byte[])row["Thumbnail"];     
        }
        public byte[] Thumbnail { get; private set; }
        public string Path { get; private set; }
    }

    public partial class SetListBox : ListBox
    {
        public event RoutedEventHandler PhotoSetChange
        {
            add { AddHandler(PhotoSetChangeEvent, value); }
            remove { RemoveHandler(PhotoSetChangeEvent, value); }
        }
        
        /// <summary>
        /// The event bubbles, so an ancestor can hear about a set being created or removed without
        /// holding a reference to this control.
        /// </summary>
        public static readonly RoutedEvent PhotoSetChangeEvent =
            EventManager.RegisterRoutedEvent("PhotoSetChange", RoutingStrategy.Bubble,
            typeof(System.Windows.RoutedEventHandler), typeof(SetListBox));

        private ThreadedObservableCollection<Photo> photoCollection;
        private ThreadedObservableCollection<PhotoSet> photoSetCollection;
        /// <summary>
        /// The set that drops go into. It is null until a set is picked or created, and null again
        /// after that set is removed.
        /// </summary>
        private PhotoSet currentPhotoSet;

        public SetListBox()
        {
            InitializeComponent();
        }

        public ThreadedObservableCollection<Photo> PhotoCollection
        {
            get { return photoCollection; }
            set { photoCollection = value; }
        }



        public ThreadedObservableCollection<PhotoSet> PhotoSetCollection
        {
            get { return photoSetCollection; }
            set { photoSetCollection = value; }
        }

        /// <summary>
        /// Shows Copy only when the data holds a Photo[] and a set is current. Otherwise it shows
        /// None.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            //item is a photo
            if (e.Data.GetDataPresent(typeof(Photo[])) && (currentPhotoSet != null))
            {

                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }

            base.OnDragOver(e);
        }


       


        #region Photoset/List Methods 

        /// <summary>
        /// The window's context, taken on Loaded, so a photo added to a set here is the photo the
        /// window shows and lists the set at once.
        /// </summary>
        private PhotoDBEntities photoEntities;

        private void UpdateSetListNames()
        {

        }

        /// <summary>
        /// Returns false and changes nothing when a set with this exact, case-sensitive name
        /// exists. Otherwise it saves the new set, adds it to the bound collection, makes it
        /// current, shows its photos and raises PhotoSetChange.
        /// </summary>
        private bool NewPhotoSet(string name)
        {


            if (PhotoSetExists(name))
            {
                return false;
            }
            PhotoSet photoSet = PhotoSet.New();
            photoSet.PhotoSetName = name;

            photoEntities.AddToPhotoSets(photoSet);

            photoSetCollection.Add(photoSet);
            
            photoEntities.SaveChanges();


            currentPhotoSet = photoSet;

            // Loads the set's photo links if needed, so the binding shows its real contents.
            if (!currentPhotoSet.Photos.IsLoaded)
            {
                currentPhotoSet.Photos.Load();
            }


            this.DataContext = currentPhotoSet.Photos;

            RaiseEvent(new RoutedEventArgs(PhotoSetChangeEvent, this));
            return true;
        }

        /// <summary>
        /// Matches the current set by name, which the duplicate check in NewPhotoSet keeps unique
        /// among sets made here. Callers must ensure currentPhotoSet is not null.
        /// </summary>
        private bool PhotoExists(int photoID)
        {
            return photoSetCollection.Any(ps => ps.Photos.Any(p => p.PhotoID == photoID) &&
                    ps.PhotoSetName == currentPhotoSet.PhotoSetName);
        }

        private bool PhotoSetExists(string name)
        {
            return photoSetCollection.Any(p => p.PhotoSetName == name);
        }

        /// <summary>
        /// Returns false when no set is current or the set already has the photo. Otherwise the
        /// photo is fetched from photoEntities by PhotoID, so the object linked is the one this
        /// context tracks, and it is saved at once.
        /// </summary>
        public bool AddImage(Photo dragPhoto)
        {
            if (currentPhotoSet == null)
            {
                return false;
            }

            if (!PhotoExists(dragPhoto.PhotoID))
            {
                var addPhoto = photoEntities.Photos.FirstOrDefault(p => p.PhotoID == dragPhoto.PhotoID);

                currentPhotoSet.Photos.Add(addPhoto);
                photoEntities.SaveChanges();
                return true;
            }
            return false;
            
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Each dragged photo goes through AddImage separately. That saves once per added photo and
        /// skips photos already in the set.
        /// </summary>
        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);

            if (currentPhotoSet == null)
            {
                e.Effects = DragDropEffects.None;
                return;
            }

            if (e.Data.GetDataPresent(typeof(Photo[])))
            {


                Photo[] newImages = (Photo[])e.Data.GetData(typeof(Photo[]));

                e.Effects = DragDropEffects.Copy;

                foreach (Photo dragPhoto in newImages)
                {
                    AddImage(dragPhoto);
                }

            }
        }

        /// <summary>
        /// The window must be a MainWindow and the template must be applied, because the cast and
        /// the FindName lookup depend on both.
        /// </summary>
        private void OnInit(object sender, EventArgs e)
        {
            photoEntities = ((MainWindow)Window.GetWindow(this)).photoEntities;
            // Include("Photos") loads each set's photos together with the sets.
            photoSetCollection = new ThreadedObservableCollection<PhotoSet>(this.Dispatcher,
                photoEntities.PhotoSets.Include("Photos").ToList());
            ComboBox b = (ComboBox)this.Template.FindName("PhotoSetComboBox", this);
            b.DataContext = photoSetCollection;
        }

        public void RemoveSetButton_Click(object sender, RoutedEventArgs e)
        {
            if (currentPhotoSet != null)
            {
                ComboBox cmb = (ComboBox)this.Template.FindName("PhotoSetComboBox", this);

                if (MessageBox.Show("Do you wish to remove the Set List: " + cmb.Text, "Remove Set List",
                MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // Deleting the set also removes its links to its photos, which were loaded
                    // when the set was chosen.
                    photoEntities.DeleteObject(currentPhotoSet);
                    photoEntities.SaveChanges();
                    // After the set is removed from the context, it is also taken out of the bound
                    // collection and the photo list is cleared before listeners are told.
                    photoSetCollection.Remove(currentPhotoSet);
                    this.DataContext = null;
                    RaiseEvent(new RoutedEventArgs(PhotoSetChangeEvent, this));
                    currentPhotoSet = null;

                }


            }
        }



        public void PhotoSetComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first added item counts. A change that only removes items leaves the
            // current set unchanged.
            if (e.AddedItems.Count > 0)
            {
                currentPhotoSet = ((PhotoSet)e.AddedItems[0]);

                if (!currentPhotoSet.Photos.IsLoaded)
                {
                    currentPhotoSet.Photos.Load();
                }
                this.DataContext = currentPhotoSet.Photos;
            }
        }

        private void PhotoSetComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            // Return offers to create a set named by the combo box text. Declining resets the
            // combo box to its first entry. A name already in use makes NewPhotoSet return false,
            // so nothing changes.
            if (e.Key == Key.Return)
            {
                ComboBox cmb = (ComboBox)this.Template.FindName("PhotoSetComboBox", this);

                if (MessageBox.Show("Do you wish to create the new Set List: " + cmb.Text, "New Set List",
                    MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    NewPhotoSet(cmb.Text);
                }
                else
                {
                    cmb.SelectedIndex = 0;
                }


            }
        }
        #endregion
               

     

       
    }
}
