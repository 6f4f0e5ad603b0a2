/*
 * The main window of a photo-tagging application. It loads photos, tags, photo sets, paths and
 * smart sets from the database into observable collections tied to this window's Dispatcher, and
 * binds them to the photo grid and the side panels. It turns user actions into queued work. Tag,
 * rating, title, subject and comment edits are not written here: each is handed to the metadata
 * worker as a photo ID, a field name and a value, and progress text goes to the status worker. The
 * constructor loads the data, then OnInit starts four worker threads that later handlers call
 * into, and OnClose stops them. Worker events arrive on other threads and reach the controls only
 * through Dispatcher.BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Data.SqlServerCe;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Diagnostics;
using System.Collections.Concurrent;

using System.Xml.Serialization;

using System.Data.Objects;

using FlickrNet;
using Bindable.Linq;

namespace TagFlo
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : System.Windows.Window
	{
		/// <summary>
		/// Shared static commands whose Executed handlers below read the tag name from the command
		/// parameter and apply it to every selected photo.
		/// </summary>
		public static RoutedCommand AddTagCommand = new RoutedCommand();
		public static RoutedCommand RemoveTagCommand = new RoutedCommand();
		/// <summary>
		/// Created in OnInit rather than here. All twelve function-key bindings point at it, so
		/// BuildFunctionKeyInputBindings must run after it exists.
		/// </summary>
		public RoutedUICommand FunctionKeyAddTagCommand;

		/// <summary>
		/// One slot per function key, F1 to F12, filled by BuildFunctionKeyInputBindings.
		/// TagSetButtonUpdate adds these slots to InputBindings and removes them as the chosen tag
		/// set changes.
		/// </summary>
		InputBinding[] tagInputBindings;
		/// <summary>
		/// Loaded from config.xml in OnInit and handed to the export worker and the settings and
		/// export dialogs. It is saved back to the file after each of those dialogs closes.
		/// </summary>
		Configuration config;
        
		/// <summary>
		/// Five star toggles for ratings 1 to 5, created by ButtonStars_Create. Star i is lit when
		/// the rating is greater than i.
		/// </summary>
		ToggleButton[] buttonStars;
		Thread statusThread;
		Thread metaDataThread;
        Thread importThread;
		Thread exportThread;

		/// <summary>
		/// Backs TagSetListView with one entry per tag of the chosen tag set, each with the label
		/// of its function key.
		/// </summary>
		TagSetList tagSetList;

		/// <summary>
		/// Receives every Trace.WriteLine through the listener the constructor attaches.
		/// </summary>
		Stream logFile;

		/// <summary>
		/// Resource object taken from PhotoListBox. Its OrderBy string is set to the sort key's
		/// name whenever the sort choice changes.
		/// </summary>
		PhotoCollectionOrderBy orderBy;
		PhotoFilter photoFilter = null;

		/// <summary>
		/// The long-lived context used for loading, sorting and saving rotations. Tag sets edited
		/// in TagDialog are read back through a separate, new context.
		/// </summary>
		public PhotoDBEntities photoEntities;


		/// <summary>
		/// collections used for tracking and data binding to db
		/// </summary>
		/// 
		public ThreadedObservableCollection<Photo> photoCollection;
		/// <summary>
		/// Each collection is built with this window's Dispatcher and its initial rows. The same
		/// instances are handed on to the filter, the panels and PhotoSetListBox.
		/// </summary>
		public ThreadedObservableCollection<Path> pathCollection;
		public ThreadedObservableCollection<Tag> tagCollection;
		public ThreadedObservableCollection<PhotoSet> photoSetCollection;
		public ThreadedObservableCollection<SmartSet> smartSetCollection;

		/// <summary>
		/// Each worker object runs its loop on the matching thread field above.
		/// </summary>
		StatusWorker statusWorker;
		MetaDataWorker metaDataWorker;
        public ImportWorker importWorker;
		ExportWorker exportWorker;
		/// <summary>
		/// Parameterless delegate type used to pass methods to Dispatcher.Invoke and
		/// Dispatcher.BeginInvoke.
		/// </summary>
		delegate void NoArgEventDelegate();

		#region Initialize
		/// <summary>
		/// Rebuilds the tag tree for the current selection. It reads PhotoListBox, so it must run
		/// on the UI thread.
		/// </summary>
		public void UpdateTags()
		{
			TagSelectionTreeView_Build();
		}

		public void UpdateSelectTree()
		{
			PhotoSelectionPanel.SelectTreeView_Update();
		}

		/// <summary>
		/// Each of these three methods wraps the text, and any image bytes, in a StatusItem of its
		/// own type and queues it to statusWorker. That means OnInit must already have created the
		/// status worker.
		/// </summary>
		public void AddExportErrorUpdate(string text)
		{
			StatusItem statusItem = new StatusItem(StatusUpdateType.exportError, text);
			statusWorker.AddStatusUpdate(statusItem);
		}

		public void AddExportUpdate(string text, byte[] ba)
		{
			StatusItem statusItem = new StatusItem(StatusUpdateType.exportFile, text, ba);
			statusWorker.AddStatusUpdate(statusItem);
		}

		public void AddFileUpdate(string text, byte[] ba)
		{
			StatusItem statusItem = new StatusItem(StatusUpdateType.addFile, text, ba);
			statusWorker.AddStatusUpdate(statusItem);
		}
		/// <summary>
		/// Order matters here. The trace listener is set up first so later traces are logged. The
		/// database is created if absent before any query runs. PhotoListBox exists only after
		/// InitializeComponent, so orderBy and the DataContext are set last.
		/// </summary>
		public MainWindow()
		{
			//Start Logging
			buttonStars = new ToggleButton[5];
			// Twelve slots, matching the function keys F1 to F12.
			tagInputBindings = new InputBinding[12];

			// File.Create overwrites any earlier LogFile.txt in the working directory, so each run
			// starts a fresh log.
			logFile = File.Create("LogFile.txt");
   			TextWriterTraceListener listener = new TextWriterTraceListener(logFile);
			Trace.Listeners.Add(listener);

            //Create the main dataBinding objects
            photoEntities = new PhotoDBEntities();
            // Creates the database on first run so the queries below have tables to read.
            if (!photoEntities.DatabaseExists())
                photoEntities.CreateDatabase();

			
			// Tags and PhotoSets are loaded eagerly with the photos, so the tag tree and set panel
			// can read them in memory. Ordering by DateTaken matches sort choice 0.
			photoCollection = new ThreadedObservableCollection<Photo>(this.Dispatcher, photoEntities.Photos.Include("Tags").Include("PhotoSets").OrderBy(p => p.DateTaken).ToList());
			tagCollection = new ThreadedObservableCollection<Tag>(this.Dispatcher, photoEntities.Tags.ToList());
			photoSetCollection = new ThreadedObservableCollection<PhotoSet>(this.Dispatcher, photoEntities.PhotoSets.Include("Photos").ToList());
			pathCollection = new ThreadedObservableCollection<Path>(this.Dispatcher, photoEntities.Paths.ToList());
			smartSetCollection = new ThreadedObservableCollection<SmartSet>(this.Dispatcher, photoEntities.SmartSets.ToList());
			//hook up to the database

			photoFilter = new PhotoFilter( this );
	
			InitializeComponent();
			// FindResource throws if no resource with this key is in scope, rather than returning
			// null.
			orderBy = (PhotoCollectionOrderBy) ( PhotoListBox.FindResource ( "PhotoCollectionOrderBy" ) );
			PhotoListBox.DataContext = photoCollection;			
		}

		/// <summary>
		/// Most of what happens when the Window first loads up. Reload settings, replace handlers for the buttons
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnInit(object sender, EventArgs e)
		{
			//Find and Create the config file
			if (File.Exists("config.xml"))
				config = Configuration.Load(@"config.xml");
			else
				config = new Configuration();

			//Create the Function Command Binding
			FunctionKeyAddTagCommand = new RoutedUICommand("Function Key Add Tag...", "FunctionKeyAddTagCommand", typeof(MainWindow));
			// Routes FunctionKeyAddTagCommand to FunctionKeyAddTag, which reads the tag name from
			// the binding's parameter.
			CommandBinding functionKeyAddTag = new CommandBinding(FunctionKeyAddTagCommand, FunctionKeyAddTag);
			CommandBindings.Add(functionKeyAddTag);
			
			
			// Only creates the bindings. They are not added to InputBindings, so the keys do
			// nothing until a tag set is chosen.
			BuildFunctionKeyInputBindings();

			//Create the Metadata writing thread
			metaDataWorker = new MetaDataWorker(this);
			// This thread is set to STA apartment state before Start. Apartment state can only be
			// set before a thread starts.
			metaDataThread = new Thread(new ThreadStart(metaDataWorker.DoWork));
			metaDataThread.Name = "MetaDataWorker";
			metaDataThread.SetApartmentState(ApartmentState.STA);
			metaDataThread.Start();
			// Busy-waits on IsAlive until the thread has started, before subscribing to its
			// events. The same pattern follows each Start below.
			while(!metaDataThread.IsAlive) {} // spin lock until live
			//hook up the event so we are constantly updating for
			metaDataWorker.TagsChanged += new System.EventHandler(TagChangeHandler);

			// The import worker reports through two events: DirectoryChanged refreshes the
			// selection tree, and FileChanged is handled by an empty method.
			importWorker = new ImportWorker(this);
			importThread = new Thread(new ThreadStart(importWorker.DoWork));
			importThread.Name = "ImportThread";
			importThread.Start();
			while(!importThread.IsAlive) {} // spin lock until live

			//add event handlers for directoryChanges and filechanges
			importWorker.DirectoryChanged += new System.EventHandler(DirectoryChangeHandler);
			importWorker.FileChanged += new System.EventHandler(FileChangeHandler);
			//Create the StatusUpdate Thread
			statusWorker = new StatusWorker(this);
			statusThread = new Thread(new ThreadStart(statusWorker.UpdateStatusThread));
			statusThread.Name = "StatusThread";
			statusThread.Start();
			while(!statusThread.IsAlive) {} //spin lock until live
            // The export worker keeps the same config object. MenuSettings_Click calls
            // UpdateExport after a settings change.
            exportWorker = new ExportWorker(this, config);
			exportThread = new Thread(new ThreadStart(exportWorker.UpdateExportThread));
			exportThread.Name = "StatusThread";
			exportThread.Start();
			while (!exportThread.IsAlive) { } // spin loc until it has been started
			

			// ButtonStars_Update walks this array on every selection change.
			ButtonStars_Create();

			TagComboBox.IsEditable = true;
			TagComboBox.StaysOpenOnEdit = true;
			// The combo box lists tag names projected from tagCollection at this point with LINQ
			// Select.
			TagComboBox.ItemsSource = tagCollection.Select(t => t.TagName);

			// Looks up two named parts of the combo box's template and attaches the same Return
			// handler to both, so Enter in either part adds the typed tag.
			StackPanel itemListStackPanel = TagComboBox.Template.FindName("PART_ItemList", TagComboBox) as StackPanel;
			itemListStackPanel.PreviewKeyDown += new KeyEventHandler(TagComboBoxTextBox_PreviewKeyDown);
			ContentPresenter TagComboBoxTextBox = TagComboBox.Template.FindName("ContentSite",TagComboBox) as ContentPresenter;
			TagComboBoxTextBox.PreviewKeyDown += new KeyEventHandler(TagComboBoxTextBox_PreviewKeyDown);

			// The selection panel gets this window so it can reach the shared collections.
			PhotoSelectionPanel.SelectTreeView_Build(this);

			tagSetList = new TagSetList();
			TagSetListView.DataContext = tagSetList;

			// The binding source is the query itself, with Tags included, run against the shared
			// context.
			TagSetComboBox.DataContext = photoEntities.TagSets.Include("Tags");

			// PhotoSetListBox gets the same collection instances, not copies of them.
			PhotoSetListBox.PhotoCollection = photoCollection;
			PhotoSetListBox.PhotoSetCollection = photoSetCollection;
		}


		/// <summary>
		/// main windowo contract is going to close, do proper shutdown sequence here
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnClose(object sender, EventArgs e)
		{	
			Trace.WriteLine("Closing threads");
													
			// The metadata thread is told to finish and the other three are aborted before any is
			// joined, so no thread blocks shutdown while another waits. The metadata thread writes
			// the edits still queued in it; Abort raises ThreadAbortException inside the other
			// workers, so work still queued in them is dropped rather than finished.
			metaDataWorker.Finish();				//let metadata thread write its queued edits
			importThread.Abort();                   // force import thread to complete activity
			statusThread.Abort();					//force status thread to complete activity
			exportThread.Abort();					//force export thread to complete activity

			// The join order differs from the abort order. That does not matter because every
			// thread has already been told to finish or abort. The metadata thread may still add a
			// new tag to the tag list through this thread, so queued work runs while it is awaited.
			importThread.Join();                    //wait for thread to complete
			// Join(100) returns false while the thread is still running. Each false turn
			// synchronously runs an empty delegate at Background priority, which lets the
			// dispatcher work queued ahead of it run first.
			while (!metaDataThread.Join(100))		//wait for thread to complete
				Dispatcher.Invoke(DispatcherPriority.Background, new NoArgEventDelegate(delegate { }));
			statusThread.Join();					//wait for thread to complete
			exportThread.Join();					//wait for thread to complete

			Trace.WriteLine("Threads Closed!");
			Trace.Flush();	
		}

		/// <summary>
		/// The parameter's text is the tag name, applied through AddTag to each selected photo.
		/// </summary>
		private void ExecutedAddTagCommand(object sender, ExecutedRoutedEventArgs e)
		{
			AddTag(e.Parameter.ToString());
		}

		private void ExecutedRemoveTagCommand(object sender, ExecutedRoutedEventArgs e)
		{
			RemoveTag(e.Parameter.ToString());
		}

		/// <summary>
		/// Both tag commands are enabled only while at least one photo is selected.
		/// </summary>
		private void CanExecuteTagCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			if (PhotoListBox.SelectedItems.Count > 0)
				e.CanExecute = true;
			else
				e.CanExecute = false;
		}

		private void Window_KeyDown(object sender, KeyEventArgs e)
		{
			UIElement element = Keyboard.FocusedElement as UIElement;
            if (element == null || element.GetType() != typeof(TextBox))
            {
                // A copy of the key is re-raised as PreviewKeyDown on the photo grid, so shortcuts
                // reach it from any control that is not a TextBox. The check is on the exact type,
                // so a subclass of TextBox is still forwarded, as is a key pressed with nothing,
                // or a content element, focused.
                KeyEventArgs eventArgs = new KeyEventArgs(e.KeyboardDevice, Keyboard.PrimaryDevice.ActiveSource, 0, e.Key);
                eventArgs.RoutedEvent = Keyboard.PreviewKeyDownEvent;
                PhotoListBox.RaiseEvent(eventArgs);
            }
        }
		#endregion
		#region Menu
		/// <summary>
		/// The import dialog gets this window and blocks until it closes.
		/// </summary>
		private void MenuImport_Click(object sender, RoutedEventArgs e)
		{
			ImportDialog importDialog = new ImportDialog(this);
			importDialog.ShowDialog();
		}

		private void MenuSettings_Click(object sender, RoutedEventArgs e)
		{
			// The dialog result is not checked, so the config is saved and the export worker
			// refreshed however the dialog closed.
			SettingsDialog settingsDialog = new SettingsDialog(config);
			settingsDialog.ShowDialog();
			Configuration.Save("config.xml", config);
			exportWorker.UpdateExport();
		}

		private void MenuAbout_Click(object sender, RoutedEventArgs e)
		{
			AboutDialog aboutDialog = new AboutDialog();
			aboutDialog.ShowDialog();
		}

		private void MenuHelp_Click(object sender, RoutedEventArgs e)
		{
			// Process.Start hands the web address to the shell, which opens it in the default
			// browser.
			System.Diagnostics.Process.Start(@"http://www.photo-help.example/help");
		}
		#endregion
		#region SelectionPanel
		/// <summary>
		/// The selection is cleared first. With filters set, the grid is given a new collection
		/// built from the filtered list, not photoCollection, so photos added to photoCollection
		/// later don't appear until the filter runs again. If FilterCollection returns null, the
		/// grid keeps its current source. With no filters, the grid shows photoCollection again.
		/// The event args are not read, which is why PhotoCollection_Refill can pass null.
		/// </summary>
		private void PhotoSelectionPanel_FilterChanged(Object sender, RoutedEventArgs e)
		{
			PhotoListBox.SelectedItem = null;
			
			if (PhotoSelectionPanel.Filters.Count > 0)
			{
				photoFilter.filters = PhotoSelectionPanel.Filters;
				List<Photo> photoList = photoFilter.FilterCollection();
				if (photoList != null)
				{
					PhotoListBox.ItemsSource = new ThreadedObservableCollection<Photo>(this.Dispatcher, photoList);
				}				
			}
			else
				PhotoListBox.ItemsSource = photoCollection;
		}

		/// <summary>
		/// The dialog edits through the shared context. Afterwards, the panel's smart set entry is
		/// rebuilt.
		/// </summary>
		private void SmartSetButton_Click(object sender, RoutedEventArgs e)
		{
			SmartSetDialog smartSetDialog = new SmartSetDialog(photoEntities);
			smartSetDialog.ShowDialog();
			PhotoSelectionPanel.SmartSetItem_Update();
		}

		private void PhotoSetListBox_PhotoSetChange(Object sender, RoutedEventArgs e)
		{
			PhotoSelectionPanel.PhotoSetItem_Update();
		}

		#endregion
		#region Metadata

		/// <summary>
		/// The clicked button's content is a TextBlock whose text is the tag name to add.
		/// </summary>
		private void SelectListView_TagItemClick(Object sender, RoutedEventArgs e)
		{
			Button button = sender as Button;
			TextBlock textblock = button.Content as TextBlock;
			AddTag(textblock.Text);
		}

		/// <summary>
		/// Collects the IDs of selected items whose type is exactly Photo, finds those photos in
		/// photoCollection, flattens their Tags and drops duplicates. For example, if photos 3 and
		/// 7 are both tagged beach and 7 is also tagged sun, the tree shows beach and sun once
		/// each. With nothing selected, the tree keeps its previous items.
		/// </summary>
		private void TagSelectionTreeView_Build()
		{
			if (PhotoListBox.SelectedItems.Count > 0)
			{                
				List<int> photoIds = new List<int>();
				foreach (var o in PhotoListBox.SelectedItems)
				{
					if (o.GetType() == typeof(Photo))
					{
						Photo p = (Photo)o;
						photoIds.Add(p.PhotoID);
					}
				}
                // The cast to IEnumerable<Photo> makes SelectMany and Distinct bind to the
                // standard LINQ to Objects operators, not the Bindable.Linq ones.
                var distinctTags = ((IEnumerable<Photo>)photoCollection.AsBindable().Where(p => photoIds.Contains(p.PhotoID))).SelectMany(p => p.Tags, (p, t) => t).Distinct();
				TagSelectionTreeView.ItemsSource = distinctTags;

				Trace.WriteLine("Assigned style to all the rows: " + DateTime.Now.TimeOfDay.ToString());
			}
		}

		private void FileChangeHandler(Object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Runs on the import thread. BeginInvoke at Send priority queues the tree refresh on the
		/// UI thread without waiting for it.
		/// </summary>
		private void DirectoryChangeHandler(Object sender, EventArgs e)
		{
			//Marshal the data from the worker thread to the Main Thread
			this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new NoArgEventDelegate(SelectionTreeUpdater));
		}

		private void SelectionTreeUpdater()
		{
			PhotoSelectionPanel.SelectTreeView_Update();
		}
        

		/// <summary>
		/// Same marshalling as DirectoryChangeHandler, here for a metadata-thread tag change.
		/// </summary>
		private void TagChangeHandler(Object sender, EventArgs e)
		{
			this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new NoArgEventDelegate(TagSelectionTreeView_Build));
		}

		/// <summary>
		/// Searches the visual tree depth-first, starting below dpob itself, which is not tested.
		/// Each child is checked, then its whole subtree, before moving to the next sibling. It
		/// returns the first T found, or null if there is none.
		/// </summary>
		private T GetObjectOfTypeInVisualTree<T>(DependencyObject dpob) where T : DependencyObject
		{
			for (int i = VisualTreeHelper.GetChildrenCount(dpob), index = 0; index < i; index++)
			{
				DependencyObject ob = VisualTreeHelper.GetChild(dpob, index);
				T ret = ob as T;
				if (ret != null)
				{
					return ret;
				}
				ret = GetObjectOfTypeInVisualTree<T>(ob);
				if (ret != null)
				{
					return ret;
				}
			}
			return null;
		}

		/// <summary>
		/// The null test skips the work while PhotoListBox is not yet assigned. Indexes 0 to 8 map
		/// to the sort keys below. Any other index, including -1 when nothing is chosen, changes
		/// nothing.
		/// </summary>
		public void PhotoSortComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (PhotoListBox != null)
			{
				switch (PhotoSortComboBox.SelectedIndex)
				{
					default:
						break;
					case 0:
						// Each case re-queries the database and refills the one photoCollection that
						// the workers, the filter and PhotoSetListBox share, so rows added since
						// the last load also appear.
						PhotoCollection_Refill(photoEntities.Photos.Include("Tags").Include("PhotoSets").OrderBy(p => p.DateTaken).ToList());
						// Sets the resource's key name after the collection has been refilled in
						// that order.
						orderBy.OrderBy = "Date";
						break;
					case 1:
						PhotoCollection_Refill(photoEntities.Photos.Include("Tags").Include("PhotoSets").OrderBy(p => p.Rating).ToList());
						orderBy.OrderBy = "Rating";
						break;
					case 2:
						PhotoCollection_Refill(photoEntities.Photos.Include("Tags").Include("PhotoSets").OrderBy(p => p.IsoSpeed).ToList());
						orderBy.OrderBy = "IsoSpeed";
						break;
					case 3:
						PhotoCollection_Refill(photoEntities.Photos.Include("Tags").Include("PhotoSets").OrderBy(p => p.ExposureTime).ToList());
						orderBy.OrderBy = "ExposureTime";
						break;
					case 4:
						PhotoCollection_Refill(photoEntities.Photos.Include("Tags").Include("PhotoSets").OrderBy(p => p.FocalLength).ToList());
						orderBy.OrderBy = "FocalLength";
						break;
					case 5:
						PhotoCollection_Refill(photoEntities.Photos.Include("Tags").Include("PhotoSets").OrderBy(p => p.LensAperture).ToList());
						orderBy.OrderBy = "LensAperture";
						break;
					case 6:
						PhotoCollection_Refill(photoEntities.Photos.Include("Tags").Include("PhotoSets").OrderBy(p => p.CameraModel).ToList());
						orderBy.OrderBy = "CameraModel";
						break;
					case 7:
						PhotoCollection_Refill(photoEntities.Photos.Include("Tags").Include("PhotoSets").OrderBy(p => p.Width).ToList());
						orderBy.OrderBy = "Width";
						break;
					case 8:
						PhotoCollection_Refill(photoEntities.Photos.Include("Tags").Include("PhotoSets").OrderBy(p => p.Height).ToList());
						orderBy.OrderBy = "Height";
						break;
				}
			}
		}

		/// <summary>
		/// Refills photoCollection in the given order, then applies the panel's selection again so
		/// the grid shows the selected photos in that order.
		/// </summary>
		private void PhotoCollection_Refill(List<Photo> photos)
		{
			// The collection is cleared and refilled item by item, not replaced, so every holder
			// of this instance sees the new order. When the panel has a filter list, the filter is
			// run again; FilterChanged falls back to photoCollection if that list is empty.
			photoCollection.Clear();
			foreach (Photo p in photos)
				photoCollection.Add(p);
			if (PhotoSelectionPanel.Filters != null)
				PhotoSelectionPanel_FilterChanged(this, null);
		}
		#endregion
		#region LargeImageViewer

        /// <summary>
        /// Decodes the bytes into a BitmapImage and freezes it. A frozen image can no longer
        /// change, and it can be used from threads other than the one that made it.
        /// </summary>
        private static BitmapImage TempImage(byte[] thumbnail)
        {
            MemoryStream memoryStream = new MemoryStream(thumbnail);
            BitmapImage tempImage = new BitmapImage();
            tempImage.BeginInit();
            tempImage.StreamSource = memoryStream;
            tempImage.EndInit();
            tempImage.Freeze();
            return tempImage;
        }
		/// <summary>
		/// ContainerFromElement maps the clicked element to its ListBoxItem. A double-click outside
		/// any item gives null, so the viewer doesn't open. Keyboard focus moves to the viewer's
		/// border so keys go to the viewer.
		/// </summary>
		public void PhotoListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			ListBoxItem item = ItemsControl.ContainerFromElement(PhotoListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
            if (item != null)
            {
                Photo photo = (Photo)item.Content;
                LargeImageViewer.Visibility = Visibility.Visible;
                System.Windows.Input.Keyboard.Focus(LargeImageViewer.ImageViewerBorder);
                LargeImageViewer.LoadImage(photo.FullFilename);
            }
		}

		/// <summary>
		/// Moves the selection by one, and PhotoListBox_SelectionChanged then loads that photo into
		/// the open viewer. The event is marked handled only when the selection moved, so at either
		/// end it keeps routing.
		/// </summary>
		private void LargeImageViewer_NextImage(object sender, RoutedEventArgs e)
		{
			if (PhotoListBox.SelectedIndex < PhotoListBox.Items.Count - 1)
			{
				PhotoListBox.SelectedIndex += 1;
				e.Handled=true;
			}
		}

		private void LargeImageViewer_PreviousImage(object sender, RoutedEventArgs e)
		{
			if (PhotoListBox.SelectedIndex > 0)
			{
				PhotoListBox.SelectedIndex -=1;
				e.Handled = true;
			}
		}

		private void LargeImageViewer_AddImageToPhotoSet(object sender, RoutedEventArgs e)
		{
			foreach (Photo p in PhotoListBox.SelectedItems)
			{
				PhotoSetListBox.AddImage(p);
			}
		}

		/// <summary>
		/// The top-row digit keys 0 to 5 set the rating of every selected photo. Left and Right
		/// move the selection but stop at the first and last items. Each key is marked handled only
		/// when it acted.
		/// </summary>
		private void LargeImage_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.D0 && PhotoListBox.SelectedIndex >= 0)
			{
				AddRating(0);
				e.Handled = true;
			}
			if (e.Key == Key.D1 && PhotoListBox.SelectedIndex >= 0)
			{
				AddRating(1);
				e.Handled = true;
			}
			if (e.Key == Key.D2 && PhotoListBox.SelectedIndex >= 0)
			{
				AddRating(2);
				e.Handled = true;
			}
			if (e.Key == Key.D3 && PhotoListBox.SelectedIndex >= 0)
			{
				AddRating(3);
				e.Handled = true;
			}
			if (e.Key == Key.D4 && PhotoListBox.SelectedIndex >= 0)
			{
				AddRating(4);
				e.Handled = true;
			}
			if (e.Key == Key.D5 && PhotoListBox.SelectedIndex >= 0)
			{
				AddRating(5);
				e.Handled = true;
			}
			if (e.Key == Key.Left && PhotoListBox.SelectedIndex > 0)
			{
				PhotoListBox.SelectedIndex -= 1;
				e.Handled = true;
			}
			if (e.Key == Key.Right && PhotoListBox.SelectedIndex < PhotoListBox.Items.Count-1)
			{
				PhotoListBox.SelectedIndex += 1;
				e.Handled = true;
			}
			
		}
		#endregion
		#region NewMetadata

		/// <summary>
		/// One selected photo fills the detail fields from that photo. Several show a count and
		/// blank the fields. None hides the panel. The tag tree and stars are refreshed in every
		/// case.
		/// </summary>
		public void PhotoListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			
			if (PhotoListBox.SelectedItems.Count > 0)
			{
				CurrentSelectionStackPanel.Visibility = Visibility.Visible;
				if (PhotoListBox.SelectedItems.Count == 1)
				{
					Photo p = (Photo)PhotoListBox.SelectedItem;

					MemoryStream memoryStream = new MemoryStream(p.Thumbnail.ToArray());

					BitmapImage tempImage = new BitmapImage();
					tempImage.BeginInit();
					tempImage.StreamSource = memoryStream;
					tempImage.CreateOptions = BitmapCreateOptions.None;
					tempImage.CacheOption = BitmapCacheOption.Default;
					tempImage.EndInit();
		
					CurrentSelectionText.Text = p.DateTaken.ToString();
					CurrentSelectionTitleText.Text = p.Title;
					CurrentSelectionSubjectText.Text = p.Subject;
					CurrentSelectionCommentText.Text = p.Comment;

					IsoSpeedConverter iso = new IsoSpeedConverter();
                    // Each converter is called directly with only the raw value, and the text it
                    // returns is shown as is, with a prefix or suffix added for ISO and shutter
                    // speed.
                    CurrentSelectionIsoText.Text = "ISO " + (String)iso.Convert(p.IsoSpeed);

					FocalLengthConverter lens = new FocalLengthConverter();
                    CurrentSelectionLensText.Text = lens.Convert(p.FocalLength) as String;

                    LensApertureConverter aperture = new LensApertureConverter();
                    CurrentSelectionApertureText.Text = aperture.Convert(p.LensAperture) as String;

                    ExposureTimeConverter shutterspeed = new ExposureTimeConverter();
                    CurrentSelectionShutterSpeedText.Text = (shutterspeed.Convert(p.ExposureTime) as String) + " s";
				}
				else
				{
					CurrentSelectionText.Text = PhotoListBox.SelectedItems.Count.ToString() + " files selected";
					CurrentSelectionTitleText.Text = "";
					CurrentSelectionSubjectText.Text = "";
					CurrentSelectionCommentText.Text = "";

                    CurrentSelectionIsoText.Text = "";
                    CurrentSelectionLensText.Text = "";
                    CurrentSelectionApertureText.Text = "";
                    CurrentSelectionShutterSpeedText.Text = "";
				}

				// With several photos selected, SelectedItem is the first of them, so the viewer
				// shows that photo.
				if (LargeImageViewer.Visibility == Visibility.Visible)
				{
					Photo p = (Photo)PhotoListBox.SelectedItem;
					LargeImageViewer.LoadImage(p.FullFilename);
				}
			}
			else
			{
				CurrentSelectionStackPanel.Visibility = Visibility.Hidden;
			}
			
			TagSelectionTreeView_Build();
			ButtonStars_Update();
		}

		/// <summary>
		/// Queues one Tag work item and one status line per selected photo. With three photos
		/// selected, that is three items and three "+ Tag:" lines. RemoveTag below posts a single
		/// status line however many photos are selected.
		/// </summary>
		private void AddTag(string s)
		{
			foreach (Photo p in PhotoListBox.SelectedItems)
			{
				metaDataWorker.AddWork(p.PhotoID, "Tag", s);
				statusWorker.AddInformationUpdate("+ Tag: " + s);
			}
			
		}

		private void RemoveTag(string s)
		{
			foreach (Photo p in PhotoListBox.SelectedItems)
			{
				metaDataWorker.AddWork(p.PhotoID, "RemoveTag", s);
			}

			statusWorker.AddInformationUpdate("- Tag: " + s);
		}
		#endregion
		#region statuspopup
		
		/// <summary>
		/// These popup methods set controls directly, so a caller on another thread must reach them
		/// through the Dispatcher.
		/// </summary>
		public void LowerStatusPopup()
		{
			if (StatusPopup.IsOpen)
				StatusPopup.IsOpen = false;
		}

		/// <summary>
		/// With image bytes, the image is decoded at 125 by 125. OnLoad reads the whole stream when
		/// EndInit runs. The popup is made 150 high and moved up by the same amount. Without bytes,
		/// it shows only the 25-high text line.
		/// </summary>
		public void RaiseStatusPopup(string text, byte[] ba)
		{
			StatusText.Text = text;

			if (ba != null)
			{
				MemoryStream memoryStream = new MemoryStream(ba);

				BitmapImage tempImage = new BitmapImage();
				tempImage.BeginInit();
				tempImage.CacheOption = BitmapCacheOption.OnLoad;
				tempImage.DecodePixelHeight = 125;
				tempImage.DecodePixelWidth=125;
				tempImage.StreamSource = memoryStream;
				tempImage.EndInit();
				
				StatusImage.Source = tempImage;

				StatusPopup.Height=150;
				StatusPopup.VerticalOffset=-150;
			}
			else
			{
				StatusPopup.Height = 25;
				StatusPopup.VerticalOffset = -25;
			}

			if (StatusPopup.IsOpen == false)
				StatusPopup.IsOpen = true;

		}

		#endregion
		#region Tagsets and quickbuttons
		/// <summary>
		/// Rebuilds the quick-tag list and the function-key bindings from the chosen set. For a set
		/// with tags a, an empty name and b: a gets F1, F2 stays unbound, and b gets F3.
		/// </summary>
		private void TagSetButtonUpdate()
		{
			//empty out the tagSetcollection, so that no set chosen leaves no buttons and no keys
			tagSetList.Clear();
            // All twelve bindings are removed before any are added, so keys from a previous set
            // don't stay bound.
            for (int i = 0; i < tagInputBindings.Length; i++)
                InputBindings.Remove(tagInputBindings[i]);
			if (TagSetComboBox.SelectedItem != null)
			{
				if (TagSetComboBox.SelectedItem.GetType() == typeof(TagSet))
				{
					TagSet s = (TagSet)TagSetComboBox.SelectedItem;
					int cnt = 0;
                    // Tag n in the set is bound to function key F(n+1), so only the first 12 tags
                    // have keys; the rest get a button alone. A tag with an empty name leaves its
                    // slot unbound.
                    foreach (Tag t in s.Tags)
                    {
                        string name = t.TagName;
                        if (name.Length > 0)
                        {
                            String functionName = cnt < tagInputBindings.Length ? "F" + (cnt + 1).ToString() : "";
                            tagSetList.Add(name, functionName);
                            if (cnt < tagInputBindings.Length)
                            {
                                // The binding object is reused. Its parameter becomes the tag name
                                // that FunctionKeyAddTag reads when the key is pressed.
                                tagInputBindings[cnt].CommandParameter = name;
                                InputBindings.Add(tagInputBindings[cnt]);
                            }
                        }
                        cnt++;
                    }
                }
			}
		}

		public void TagSetComboBox_DropDownClosed(object sender, EventArgs e)
		{
			TagSetButtonUpdate();
		}
		private void TagSetEditButton_Click(object sender, RoutedEventArgs e)
		{
			TagDialog tagDialog = new TagDialog();
			tagDialog.ShowDialog();
			// The dialog saved through its own context, so the sets are read as saved through a
			// new one, and the chosen set is chosen again.
			TagSet selectedSet = TagSetComboBox.SelectedItem as TagSet;
			TagSetComboBox.DataContext = new PhotoDBEntities().TagSets.Include("Tags");
			if (selectedSet != null)
				TagSetComboBox.SelectedItem = TagSetComboBox.Items.Cast<TagSet>().FirstOrDefault(ts => ts.TagSetID == selectedSet.TagSetID);
			TagSetButtonUpdate();
		}

		/// <summary>
		/// The sender must be exactly a Button. Its DataContext is the TagSetButton entry whose
		/// text is the tag to add.
		/// </summary>
		private void TagSetButton_Click(object sender, RoutedEventArgs e)
		{
			if (sender.GetType() == typeof(Button))
			{
				Button b = (Button)sender;

				TagSetButton t = (TagSetButton)b.DataContext;
				String text = t.Text;
				AddTag(text);
			}
		}

		/// <summary>
		/// Adds the combo box text as a tag on Return. Unlike TagComboBox_PreviewKeyDown, it
		/// doesn't clear the text or mark the key handled.
		/// </summary>
		public void TagComboBoxTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				AddTag(TagComboBox.Text);
			}
		}

		/// <summary>
		/// After adding the tag, it clears the text and returns focus to the grid. Marking the key
		/// handled stops it from reaching handlers attached with +=.
		/// </summary>
		private void TagComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				AddTag(TagComboBox.Text);
				TagComboBox.Text = "";
				PhotoListBox.Focus();
				e.Handled = true;
			}
		}

		/// <summary>
		/// The button lives in a TreeViewItem template, and that item's Header gives the tag name.
		/// Any exception along the way is traced and swallowed, so a failed click does nothing.
		/// </summary>
		private void TagTreeViewAddAllButton_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Button button = sender as Button;
				TreeViewItem treeViewItem = button.TemplatedParent as TreeViewItem;
				AddTag(treeViewItem.Header.ToString());
			}
			catch (Exception ex)
			{
                Trace.WriteLine("Error with tag button: on remove" + ex.Message);
			}
		}

        private void TagTreeViewRemoveButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button button = sender as Button;
                TreeViewItem treeViewItem = button.TemplatedParent as TreeViewItem;
                RemoveTag(treeViewItem.Header.ToString());
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Error with tag button: on remove" + ex.Message);
            }
        }

		#endregion
		#region Star Buttons
		/// <summary>
		/// Previews a rating on hover. Stars up to and including the hovered one are lit, the rest
		/// cleared. Hovering the third star lights indexes 0, 1 and 2; eventPos is set only after
		/// index 2 is lit, so indexes 3 and 4 are cleared.
		/// </summary>
		void ButtonStars_MouseEnter(object sender, MouseEventArgs e)
		{
			ToggleButton t = (ToggleButton)sender;

			int eventPos = -1;

			for (int i = 0; i < buttonStars.Length; i++)
			{
				if (eventPos == -1)
					buttonStars[i].IsChecked = true;
				else
					buttonStars[i].IsChecked = false;

				if (buttonStars[i].Equals(t))
					eventPos = i;
			}
		}

		/// <summary>
		/// With exactly one photo selected, star i is lit when Rating is greater than i, so a
		/// rating of 3 lights indexes 0 to 2. A null rating compares false and lights none. Any
		/// other selection clears every star.
		/// </summary>
		void ButtonStars_Update()
		{
			if (PhotoListBox.SelectedItems.Count == 1)
			{
				Photo p = (Photo)PhotoListBox.SelectedItem;

				for (int i = 0; i < buttonStars.Length; i++)
				{
                    if (buttonStars[i] != null)
                    {
                        if ((p.Rating > i) && (p.Rating != null))
                            buttonStars[i].IsChecked = true;
                        else
                            buttonStars[i].IsChecked = false;
                    }
				}
			}
			else
			{
				for (int i = 0; i < buttonStars.Length; i++)
					buttonStars[i].IsChecked = false;
			}
		}

		/// <summary>
		/// Restores the stars to the stored rating after a hover preview.
		/// </summary>
		void ButtonStars_MouseLeave(object sender, MouseEventArgs e)
		{
			ButtonStars_Update();		
		}

		/// <summary>
		/// A star is added to starStack only if the StarToggleButton style is found. Otherwise it
		/// is created but never shown.
		/// </summary>
		void ButtonStars_AddStyle(ToggleButton btnStar)
		{
			Style s = Resources["StarToggleButton"] as Style;

			if (s != null)
			{
				btnStar.Style = s;
				starStack.Children.Add(btnStar);
			}
		}

		private void ButtonStars_Create()
		{
			starStack.Children.Clear();

			for (int i = 0; i < buttonStars.Length; i++)
			{
				buttonStars[i] = new ToggleButton();
				buttonStars[i].Width = 22;
				buttonStars[i].Height = 22;
				buttonStars[i].Click += ButtonStars_Click;
				buttonStars[i].MouseEnter += ButtonStars_MouseEnter;
				ButtonStars_AddStyle(buttonStars[i]);
			}
		}

		/// <summary>
		/// Clicking a ToggleButton flips it, which could turn off an already lit star. The clicked
		/// star is forced on again, then the lit stars are counted. After hovering and clicking the
		/// third star, indexes 0 to 2 are lit, so the rating is 3.
		/// </summary>
		void ButtonStars_Click(object sender, RoutedEventArgs e)
		{
			short rating = 0;

			ToggleButton clickedButton = (ToggleButton)sender;
			for (short i = 0; i < buttonStars.Length; i++)
			{
				if (buttonStars[i].Equals(clickedButton))
				{
					buttonStars[i].IsChecked = true;
				}				
				if (buttonStars[i].IsChecked.Value == true)
					rating++;
			}
			AddRating(rating);
		}
		#endregion
		#region Exportbuttons
		/// <summary>
		/// Passes the selected photos, cast to Photo, to the export dialog, then saves the config,
		/// which the dialog may have changed.
		/// </summary>
		private void ExportPhotoButton_Click(Object sender, RoutedEventArgs e)
		{
            Collection<Photo> photos = new Collection<Photo>(PhotoListBox.SelectedItems.Cast<Photo>().ToList());
            ExportDialog exportDialog = new ExportDialog(exportWorker, config, photos);
            exportDialog.ShowDialog();

			Configuration.Save("config.xml", config);
		}
		#endregion
		#region MetaDataformhandlers (MetaDataTextBox
		/// <summary>
		/// For each selected photo, PhotoFile reads the file with the given rotation. Its width,
		/// height and thumbnail are copied onto the bound photo and onto the entity fetched from
		/// photoEntities. Changes are saved once per photo, so an exception partway leaves earlier
		/// photos saved.
		/// </summary>
		private void RotatePhoto(Rotation rotation)
		{
			foreach (Photo photo in PhotoListBox.SelectedItems)
			{
                PhotoFile newPhoto = new PhotoFile(photo.FullFilename, rotation);
                photo.Width = (int)newPhoto.width;
                photo.Height = (int)newPhoto.height;
                photo.Thumbnail = newPhoto.ThumbnailByteArray();

                Photo updatePhoto = photoEntities.Photos.Where(x => x.PhotoID == photo.PhotoID).FirstOrDefault();
                updatePhoto.Width = (int)newPhoto.width;
                updatePhoto.Height = (int)newPhoto.height;
                updatePhoto.Thumbnail = newPhoto.ThumbnailByteArray();
                photoEntities.SaveChanges();
			}
		}

		private void RotateLeftButton_Click(object sender, RoutedEventArgs e)
		{
			// Rotate270 is a quarter turn counter-clockwise, and Rotate90 is a quarter turn
			// clockwise.
			RotatePhoto(Rotation.Rotate270);
		}

		private void RotateRightButton_Click(object sender, RoutedEventArgs e)
		{
			RotatePhoto(Rotation.Rotate90);
		}

		/// <summary>
		/// The text box's name selects the field key. Any other name queues nothing. One work item
		/// is queued per selected photo.
		/// </summary>
		private void AddMetaData(TextBox box)
		{
			foreach (Photo p in PhotoListBox.SelectedItems)
			{
				switch (box.Name)
				{
					case "CurrentSelectionCommentText":
						metaDataWorker.AddWork(p.PhotoID, "Comment", box.Text);
						
						break;
					case "CurrentSelectionTitleText":
						metaDataWorker.AddWork(p.PhotoID, "Title", box.Text);
						break;
					case "CurrentSelectionSubjectText":
						metaDataWorker.AddWork(p.PhotoID, "Subject", box.Text);
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Return with non-empty text queues the edit and sends focus back to the grid. Empty text
		/// queues nothing.
		/// </summary>
		private void MetaData_PreviewKeyDown(Object sender, KeyEventArgs e)
		{
			TextBox box = (TextBox)sender;
			if (e.Key == Key.Return)
			{
				if (box.Text.Length > 0)
				{
					AddMetaData(box);
					System.Windows.Input.Keyboard.Focus(PhotoListBox);
				}
			}
		}

		public void MetaData_LostKeyboardFocus(Object sender, KeyboardFocusChangedEventArgs e)
		{
			TextBox box = (TextBox)sender;
			{
				if (box.Text.Length > 0)
				{
					AddMetaData(box);
				}
			}

		}

		/// <summary>
		/// Queues one Rating item and one status line per selected photo. Ratings come from the
		/// keys as 0 to 5 and from the stars as 1 to 5.
		/// </summary>
		private void AddRating(short rating)
		{
			foreach (Photo p in PhotoListBox.SelectedItems)
			{
				metaDataWorker.AddWork(p.PhotoID, "Rating", rating);

				statusWorker.AddRatingUpdate("Adding " + rating + "stars");
			}
		}
		#endregion

		#region Function key Binding
		/// <summary>
		/// The parameter is the tag name that TagSetButtonUpdate stored on the pressed key's
		/// binding.
		/// </summary>
		private void FunctionKeyAddTag(object target, ExecutedRoutedEventArgs e)
		{
			string s = e.Parameter.ToString();
			AddTag(s);
		}

		/// <summary>
		/// Index n is bound to key F(n+1), with every binding pointing at FunctionKeyAddTagCommand.
		/// None has a parameter until TagSetButtonUpdate fills the slots for a chosen set.
		/// </summary>
		private void BuildFunctionKeyInputBindings()
		{
            KeyGesture InputKeyGestureF1 = new KeyGesture(Key.F1);
            tagInputBindings[0] = new InputBinding(FunctionKeyAddTagCommand, InputKeyGestureF1);

            KeyGesture InputKeyGestureF2 = new KeyGesture(Key.F2);
            tagInputBindings[1] = new InputBinding(FunctionKeyAddTagCommand, InputKeyGestureF2);

            KeyGesture InputKeyGestureF3 = new KeyGesture(Key.F3);
            tagInputBindings[2] = new InputBinding(FunctionKeyAddTagCommand, InputKeyGestureF3);

            KeyGesture InputKeyGestureF4 = new KeyGesture(Key.F4);
            tagInputBindings[3] = new InputBinding(FunctionKeyAddTagCommand, InputKeyGestureF4);

            KeyGesture InputKeyGestureF5 = new KeyGesture(Key.F5);
            tagInputBindings[4] = new InputBinding(FunctionKeyAddTagCommand, InputKeyGestureF5);

            KeyGesture InputKeyGestureF6 = new KeyGesture(Key.F6);
            tagInputBindings[5] = new InputBinding(FunctionKeyAddTagCommand, InputKeyGestureF6);

            KeyGesture InputKeyGestureF7 = new KeyGesture(Key.F7);
            tagInputBindings[6] = new InputBinding(FunctionKeyAddTagCommand, InputKeyGestureF7);

            KeyGesture InputKeyGestureF8 = new KeyGesture(Key.F8);
            tagInputBindings[7] = new InputBinding(FunctionKeyAddTagCommand, InputKeyGestureF8);

            KeyGesture InputKeyGestureF9 = new KeyGesture(Key.F9);
            tagInputBindings[8] = new InputBinding(FunctionKeyAddTagCommand, InputKeyGestureF9);

            KeyGesture InputKeyGestureF10 = new KeyGesture(Key.F10);
            tagInputBindings[9] = new InputBinding(FunctionKeyAddTagCommand, InputKeyGestureF10);

            KeyGesture InputKeyGestureF11 = new KeyGesture(Key.F11);
            tagInputBindings[10] = new InputBinding(FunctionKeyAddTagCommand, InputKeyGestureF11);

            KeyGesture InputKeyGestureF12 = new KeyGesture(Key.F12);
            tagInputBindings[11] = new InputBinding(FunctionKeyAddTagCommand, InputKeyGestureF12);
		}
		#endregion
	}
}
