/*
 * Lists the main window's root folders and lets the user pick new ones, remove one or ask for a
 * rescan. Each of these requests is handed to the main window's import worker; the dialog never
 * edits the folder list itself, and the list is refreshed only when the underlying path collection
 * raises a change.
 */
using System;
using System.Windows;
using Bindable.Linq;

namespace TagFlo
{
    /// <summary>
    /// Interaction logic for ImportDialog.xaml
    /// </summary>
    public partial class ImportDialog : Window
    {
        MainWindow mainWindow;
        public ImportDialog(MainWindow window)
        {
            this.mainWindow = window;
            InitializeComponent();
            // The list follows the window's folders, so folders the import thread adds or removes
            // show up while the dialog is open.
            folderListBox.ItemsSource = mainWindow.pathCollection.AsBindable().Where(p => p.IsRoot == 1);
        }

        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            // Only a confirmed choice is passed on; cancelling the folder browser leaves
            // everything as it was.
            if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                mainWindow.importWorker.AddDirectory(folderDialog.SelectedPath);
            }
        }

        private void removeButton_Click(object sender, RoutedEventArgs e)
        {
            // SelectedItem is null when nothing is selected, and the as-cast gives null for any
            // other item type, so the click then does nothing.
            Path path = folderListBox.SelectedItem as Path;
            if (path != null)
            {
                // The worker is given the folder's full path text, not the Path object itself.
                mainWindow.importWorker.RemoveDirectory(path.FullPath);
            }
        }

        private void rescanButton_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.importWorker.AddScan();
        }

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
