/*
 * A window for editing tag sets and their tags, using an entity context it creates for itself. One
 * list shows every tag set, and selecting a set makes it current and shows its tags in a second
 * list. Add creates a set from the text box. Return in the tag combo box adds a tag to the current
 * set, reusing a tag with the same name if there is one. Each change is saved as soon as it is
 * made.
 */
using System;
using System.Linq;
using System.Data.Objects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TagFlo
{
    /// <summary>
    /// Interaction logic for TagDialog.xaml
    /// </summary>
    public partial class TagDialog : Window
    {
        #region Private Variables
        /// <summary>
        /// Created by this dialog itself, apart from the context SetListBox takes from MainWindow.
        /// </summary>
        private PhotoDBEntities photoEntities;
        #endregion
        

        #region Event Handlers

        /// <summary>
        /// The button's DataContext is the tag in its row. currentTagSet must be the set whose tags
        /// are shown, which the selection handler keeps true.
        /// </summary>
        private void RemoveTagButton_Click(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            Tag t = (Tag)b.DataContext;


            currentTagSet.Tags.Remove(t);

            photoEntities.SaveChanges();
        }

        public void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            if (TagSetListBox.SelectedItem != null)
            {
                TagSet ts = (TagSet)TagSetListBox.SelectedItem;
                

                if (MessageBox.Show("Are sure you want to remove the TagSet: " + ts.TagSetName, "Remove TagSet",
                    MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // Clearing the selection runs the selection handler's null branch, which
                    // empties the tag list before the set is deleted.
                    currentTagSet = null;
                    TagSetListBox.SelectedItem = null;
                    photoEntities.DeleteObject(ts);
                    photoEntities.SaveChanges();
                }

            }
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            var ts = TagSet.New();
            
            ts.TagSetName = TagSetTextBox.Text;
            currentTagSet = ts;
            photoEntities.AddToTagSets(ts);
            photoEntities.SaveChanges();
            // Rebinding to a new query makes the list show the set just added.
            TagSetListBox.DataContext = photoEntities.TagSets.Include("Tags");

        }

        private void TagButton_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (currentTagSet != null)
                {
                    // An Entity SQL filter with a parameter that finds a tag by exact name. "it"
                    // is the query's default alias.
                    Tag lookupTagName = photoEntities.Tags.Where("it.TagName = @tagName",
                        new ObjectParameter("tagName", TagButtonComboBox.Text)).FirstOrDefault();

                    


                    if (lookupTagName == null)
                    {
                        // A new tag is not added to the context on its own. It is saved through
                        // its link to the current set.
                        lookupTagName = TagFlo.Tag.New();
                        lookupTagName.TagName = TagButtonComboBox.Text;
                    }

                    currentTagSet.Tags.Add(lookupTagName);
                    photoEntities.SaveChanges();

                    TagButtonListBox.DataContext = currentTagSet.Tags;
                    
                }
            }
        }

        public void TagSetListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TagSetListBox.SelectedItem != null)
            {

                // Only an item of exactly the TagSet type changes the current set. Any other type
                // leaves it as it was.
                if (TagSetListBox.SelectedItem.GetType() == typeof(TagSet))
                {
                    currentTagSet = ((TagSet)TagSetListBox.SelectedItem);
                    TagButtonListBox.DataContext = currentTagSet.Tags;
                }
            }
            else
            {
                currentTagSet = null;
                TagButtonListBox.DataContext = null;
            }

          
        }

        private TagSet currentTagSet;
      

        #endregion



   
        public TagDialog()
        {
            photoEntities = new PhotoDBEntities();
            InitializeComponent();
            TagSetListBox.DataContext = photoEntities.TagSets.Include("Tags");
            // A query of tag names, run when the combo box enumerates its items.
            TagButtonComboBox.ItemsSource = photoEntities.Tags.Select(t => t.TagName);
        }

        private void OnClose(object sender, EventArgs e)
        {
      
        }
    }
}
