/*
 * Shows a dialog for exporting the given photos and hands each photo to the ExportWorker, which
 * receives the photo and the max edge value. The constructor fills the edge box from the shared
 * Configuration and enables the export type list only when photos were passed. Choosing a type
 * enables the Export button. Clicking Export writes the edge size back to the Configuration before
 * any photo is queued.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace TagFlo
{
    /// <summary>
    /// Interaction logic for ExportDialog.xaml
    /// </summary>
    public partial class ExportDialog : Window
    {
        ExportWorker exportWorker;
        Collection<Photo> selectedPhotos;
        Configuration config;
        public ExportDialog(ExportWorker worker, Configuration c, Collection<Photo> photos) 
        {
            this.exportWorker = worker;
            this.config = c;
            this.selectedPhotos = photos;
            InitializeComponent();
            // A stored value below 1 shows as 1000, so a saved 0 or -5 comes back as "1000".
            if (config.MaxEdge < 1) edgeTextBox.Text = "1000";
            else edgeTextBox.Text = config.MaxEdge.ToString();

            if (photos.Count > 0)
            {
                this.exportCountLabel.Content = selectedPhotos.Count + " photos selected for export";
                exportComboBox.IsEnabled = true;
            }
            else
            {
                this.exportCountLabel.Content = "You need to select the photos you wish to export.";
                exportComboBox.IsEnabled = false;
            }
            // Without a Flickr token the first item, Flickr, cannot be chosen.
            if (config.FlickerToken == null)
            {
                (exportComboBox.Items[0] as ComboBoxItem).IsEnabled = false;
            }
        }

        private void exportButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.config.MaxEdge = Int32.Parse(this.edgeTextBox.Text);
            }
            catch
            {
                // Any text Int32.Parse rejects, such as "abc" or a number too large for an int,
                // falls back to 1000.
                this.config.MaxEdge = 1000;
            }
            foreach (Photo photo in selectedPhotos)
            {
                int exportType = exportComboBox.SelectedIndex;
                //Export to flickr
                if (exportType == 0)
                {
                    exportWorker.AddFlickrExport(photo, config.MaxEdge);
                }
            }
            this.Close();
        }


        private void exportComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (exportComboBox.SelectedItem != null)
            {
                exportButton.IsEnabled = true;
            }
            else
            {
                exportButton.IsEnabled = false;
            }
        }
    }
}
