/*
 * A photo list box: whenever its items change it selects the first one, the Left and Right keys
 * step the selection and scroll it into view, and each new selection of a DataRowView loads the
 * file named in its "Path" column into the template's "LargeImage" element. The mouse-down handler
 * takes keyboard focus so the key handler can receive arrow presses.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Data;

namespace TagFlo
{
    /// <summary>
    /// Interaction logic for PhotoScroller.xaml
    /// </summary>
    public partial class PhotoScroller : ListBox
    {
        public PhotoScroller()
        {

            // Required to initialize variables
            InitializeComponent();

        }


        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            // Any item change, including an addition, resets the selection to the first item; an
            // empty list leaves the selection as it is.
            if (this.Items.Count > 0)
                this.SelectedIndex = 0;

        }
        private BitmapImage ResizeImage(string _filename, double width, double height)
        {
            // The whole file is read into a memory stream, so the bitmap decodes from bytes in
            // memory rather than from the file path.
            var imageData = File.ReadAllBytes(_filename);
            MemoryStream stream = new MemoryStream(imageData);

            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = stream;
            bitmapImage.EndInit();
            bitmapImage.Freeze(); //this is very important, so the hosting thread can own this inmemory object.
            return bitmapImage;
        }


        public void PhotoScroller_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Keyboard.Focus(this);
        }
        private void PhotoScroller_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // At the first or last item (e.g. index 4 of 5 for Right) the key is left unhandled,
            // so the default ListBox handling still runs.
            if (e.Key == Key.Left && this.SelectedIndex > 0)
            {
                this.SelectedIndex--;
                this.ScrollIntoView(this.SelectedItem);
                e.Handled = true;
            }
            if (e.Key == Key.Right && this.SelectedIndex < this.Items.Count - 1)
            {
                this.SelectedIndex++;
                this.ScrollIntoView(this.SelectedItem);
                e.Handled = true;
            }
        }
        public void PhotoScroller_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            if (this.SelectedItem != null)
            {
                // Items of any other type leave the current large image unchanged.
                if (this.SelectedItem.GetType() == typeof(DataRowView))
                {
                    DataRowView selectedItem = (DataRowView)this.SelectedItem;
                    string photoPath = selectedItem["Path"].ToString();

                    // The template must define an Image named LargeImage; otherwise this lookup
                    // yields null and setting its Source throws.
                    var image = (Image)this.Template.FindName("LargeImage", this);

                    // A photo whose file was moved or deleted shows no large image.
                    image.Source = File.Exists(photoPath) ? ResizeImage(photoPath, image.ActualWidth, image.ActualHeight) : null;
                }
            }
        }
    }
}
