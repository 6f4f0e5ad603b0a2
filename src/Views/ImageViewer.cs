using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Input;

namespace TagFlo.Views
{
    /// <summary>
    /// Interaction logic for ImageViewer.xaml
    /// </summary>
    public partial class ImageViewer : UserControl
    {
        public void ImageViewer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Reads the whole file into memory first, so the file is not held open once the image is
        /// decoded.
        /// </summary>
        private BitmapImage ResizeImage(string _filename, double width, double height)
        {
            byte[] _original = File.ReadAllBytes(_filename);
            MemoryStream _ms = new MemoryStream(_original);

            BitmapImage _src = new BitmapImage();
            _src.BeginInit();

            // Before layout has run, ActualWidth is 0; then no decode size is set and the image
            // decodes at full size.
            if (width > 0) //propsize didn't return 
            {
                // Only the width is set, so the image keeps its own aspect ratio whatever shape
                // the previous image left the control in.
                _src.DecodePixelWidth = (int)width;
            }

            _src.StreamSource = _ms;
            _src.EndInit();

            // freeze it - make it unmodifiable
            // for cross thread access
            _src.Freeze();

            return _src;
        }
        private void ImageViewer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Left and Right only raise events; the host that handles them picks the next or
            // previous photo and calls LoadImage.
            if (e.Key == Key.Left)
            {
                this.RaiseEvent(new RoutedEventArgs(ImageViewer.PreviousImageEvent, this));               
            }
            if (e.Key == Key.Right)
            {
                this.RaiseEvent(new RoutedEventArgs(ImageViewer.NextImageEvent, this));
            }
            if (e.Key == Key.Escape)
            {
                this.Visibility = Visibility.Hidden;
            }
        }

        public ImageViewer()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The image is decoded at the current size of LargeImage, so after the viewer is resized
        /// it stays at the old decode size until it is loaded again. A photo whose file was moved
        /// or deleted shows no image.
        /// </summary>
        public void LoadImage(string path)
        {
            LargeImage.Source = File.Exists(path) ? ResizeImage(path, LargeImage.ActualWidth, LargeImage.ActualHeight) : null;
        }

        /// <summary>
        /// Each of these events bubbles, so any ancestor element can handle it without a direct
        /// reference to the viewer.
        /// </summary>
        public static readonly RoutedEvent AddImageToPhotoSetEvent =
            EventManager.RegisterRoutedEvent("AddImageToPhotoSet", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ImageViewer));

        // Provide CLR accessors for the event
        public event RoutedEventHandler AddImageToPhotoSet
        {
            add { AddHandler(AddImageToPhotoSetEvent, value); }
            remove { RemoveHandler(AddImageToPhotoSetEvent, value); }
        }

        public static readonly RoutedEvent NextImageEvent =
            EventManager.RegisterRoutedEvent("NextImage", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ImageViewer));

        // Provide CLR accessors for the event
        public event RoutedEventHandler NextImage
        {
            add { AddHandler(NextImageEvent, value); }
            remove { RemoveHandler(NextImageEvent, value); }
        }
        public static readonly RoutedEvent PreviousImageEvent =
            EventManager.RegisterRoutedEvent("PreviousImage", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ImageViewer));

        // Provide CLR accessors for the event
        public event RoutedEventHandler PreviousImage
        {
            add { AddHandler(PreviousImageEvent, value); }
            remove { RemoveHandler(PreviousImageEvent, value); }
        }

        private void PreviousImageButton_Click(object sender, RoutedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(ImageViewer.PreviousImageEvent, this));
        }

        private void NextImageButton_Click(object sender, RoutedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(ImageViewer.NextImageEvent, this));
        }

        private void AddImageButton_Click(object sender, RoutedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(ImageViewer.AddImageToPhotoSetEvent, this));
        }
    }
}
