/*
 * A tree view item whose header shows an icon followed by text. The two-argument constructor
 * builds that header at once from the given text and icon URI. BuildTreeItem chooses an icon under
 * /Icons from the header name and builds, in code, a data template that shows each child item's
 * text in blue after that icon. UpdateItem makes the child items' view read its source again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System;


namespace TagFlo.Views
{
    /// <summary>
    /// Interaction logic for SelectionPanelItem.xaml
    /// </summary>
    public partial class SelectionPanelItem : TreeViewItem
    {
        /// <summary>
        /// Set only by the two-argument constructor. The parameterless one, used by XAML, leaves it
        /// null, and a null switches to the default icon in BuildTreeItem.
        /// </summary>
        private string _header;
        private Uri iconUri;
        private BitmapImage imageSource;

        public SelectionPanelItem()
        {
            InitializeComponent();
        }

        public string HeaderText
        {
            get
            {
                return _header;
            }
        }

        public void UpdateItem()
        {
            // Refresh rebuilds the items view from its source, so changes to the data show without
            // recreating this item.
            this.Items.Refresh();
        }

        

        private void BuildTreeItem()
        {

            // Names match exactly and case-sensitively. For example, "Rating" gets the star, while
            // "rating" falls to the default picture icon.
            switch (_header)
            {
                case "Rating":
                    iconUri = new Uri("pack://application:,,,/Icons/star.png", UriKind.Absolute);
                    break;

                case "IsoSpeed":
                    iconUri = new Uri("pack://application:,,,/Icons/picture.png", UriKind.Absolute);
                    break;

                case "ExposureTime":
                    iconUri = new Uri("pack://application:,,,/Icons/picture.png", UriKind.Absolute);
                    break;

                case "ExposureMode":
                    iconUri = new Uri("pack://application:,,,/Icons/picture.png", UriKind.Absolute);
                    break;

                case "LensAperture":
                    iconUri = new Uri("pack://application:,,,/Icons/picture.png", UriKind.Absolute);
                    break;

                case "FocalLength":
                    iconUri = new Uri("pack://application:,,,/Icons/picture.png", UriKind.Absolute);
                    break;

                case "WhiteBalanceMode":
                    iconUri = new Uri("pack://application:,,,/Icons/picture.png", UriKind.Absolute);
                    break;


                case "CameraModel":
                    iconUri = new Uri("pack://application:,,,/Icons/camera.png", UriKind.Absolute);
                    break;

                case "Tag":
                    iconUri = new Uri("pack://application:,,,/Icons/tag_blue.png", UriKind.Absolute);
                    break;

                case "PhotoSetName":
                    iconUri = new Uri("pack://application:,,,/Icons/folder_image.png", UriKind.Absolute);
                    break;

                case "SmartSetName":
                    iconUri = new Uri("pack://application:,,,/Icons/folder_lightbulb.png", UriKind.Absolute);
                    break;


                default:
                    iconUri = new Uri("pack://application:,,,/Icons/picture.png", UriKind.Absolute);
                    break;
            }

            // The factories describe the template's tree, a DockPanel holding the image and then
            // the text. WPF builds this tree once for each child item.
            FrameworkElementFactory DockFactory = new FrameworkElementFactory(typeof(DockPanel));

            FrameworkElementFactory TextFactory = new FrameworkElementFactory(typeof(TextBlock));
            TextFactory.SetValue(TextBlock.ForegroundProperty, System.Windows.Media.Brushes.Blue);
            // An empty Binding binds to the item itself, so the text shows each item's string
            // form.
            TextFactory.SetBinding(TextBlock.TextProperty, new Binding());

            
            imageSource = new BitmapImage();
            imageSource.BeginInit();
            imageSource.UriSource = iconUri;
            imageSource.EndInit();
            // Freezing makes the bitmap read-only, so the one instance can be shared by every
            // element the template creates.
            imageSource.Freeze();
            
            FrameworkElementFactory ImageFactory = new FrameworkElementFactory(typeof(Image));
            ImageFactory.SetValue(Image.SourceProperty, imageSource);
            // A right margin of 5 units keeps the icon apart from the text.
            ImageFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 0, 5, 0));

            DockFactory.AppendChild(ImageFactory);
            DockFactory.AppendChild(TextFactory);
            DataTemplate SelectionPanelItemTemplate = new DataTemplate();
            SelectionPanelItemTemplate.VisualTree = DockFactory;

            ItemTemplate = SelectionPanelItemTemplate;
        }
        /// <summary>
        /// Builds the header once from fixed elements rather than a template, and stores the text
        /// so HeaderText can return it.
        /// </summary>
        public SelectionPanelItem(string header, Uri uri)
        {
            DockPanel d = new DockPanel();
            TextBlock t = new TextBlock();
            Image i = new Image();
            _header = header;

            iconUri = uri;

            imageSource = new BitmapImage();
            imageSource.BeginInit();
            imageSource.UriSource = iconUri;
            imageSource.EndInit();
            // The bitmap is loaded and frozen the same way as in BuildTreeItem.
            imageSource.Freeze();

            i.Source = imageSource;
            i.Margin = new Thickness(0, 0, 5, 0);

            t.Text = header;

            d.Children.Add(i);
            d.Children.Add(t);

            this.Header = d;


        }      
    }
}
