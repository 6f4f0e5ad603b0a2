/*
 * Lets the user create and delete smart sets and edit their filter rules, all stored through
 * PhotoDBEntities. Each add or remove is saved at once with SaveChanges. The list box, the rules
 * list and the filter type combo box are bound to three collections kept in this class. Choosing a
 * set swaps the rules collection for that set's filters. Choosing a filter type refills the
 * comparison combo box with that type's comparisons. A new rule stores the text shown in the three
 * combo boxes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TagFlo
{
    public partial class SmartSetDialog : Window
    {
        private PhotoDBEntities photoEntities;
        /// <summary>
        /// Items are cleared first, so the new type's comparisons replace the old ones instead of
        /// being added after them.
        /// </summary>
        public void BuildComparisonComboBox(FilterDescription filterDescription)
        {
            ComparisonComboBox.Items.Clear();
            foreach(ComparisonDecription comparison in filterDescription.ComparisonList)
            {
                ComboBoxItem c = new ComboBoxItem();
                c.Content = comparison.Name;
                ComparisonComboBox.Items.Add(c);
            }
        }

        /// <summary>
        /// Appends to filterList, so a second call would list every type twice; only the
        /// constructor calls it. The comparison wording is stored verbatim in new rules, so "Tag"
        /// saves "are empty" where "Title" saves "is empty".
        /// </summary>
        public void BuildFilterList()
        {

            FilterDescription filterDescription = new FilterDescription("Tag", new string[] { "is", "contains", "doesn't contain", "starts with", "ends with" , "are empty" , "aren't empty"});
            filterList.Add(filterDescription);
            filterDescription = new FilterDescription("Title", new string[] { "is", "contains", "doesn't contain", "starts with", "ends with", "is empty", "is not empty" });
            filterList.Add(filterDescription);

            filterDescription = new FilterDescription("Subject", new string[] { "is", "contains", "doesn't contain", "starts with", "ends with", "is empty", "is not empty" });
            filterList.Add(filterDescription);

            filterDescription = new FilterDescription("Comment", new string[] { "is", "contains", "doesn't contain", "starts with", "ends with", "is empty", "is not empty" });
            filterList.Add(filterDescription);

            filterDescription = new FilterDescription("Photo Set", new string[] { "is", "is not", "starts with", "ends with" });
            filterList.Add(filterDescription);

            filterDescription = new FilterDescription("Rating", new string[] { "is", "is not", "is greater than", "is less than", "is greater than or equal to", "is less than or equal to" });
            filterList.Add(filterDescription);

            filterDescription = new FilterDescription("ISO Speed", new string[] { "is", "is not", "is greater than", "is less than", "is greater than or equal to", "is less than or equal to" });
            filterList.Add(filterDescription);

            filterDescription = new FilterDescription("Exposure Time", new string[] { "is", "is not", "is greater than", "is less than", "is greater than or equal to", "is less than or equal to" });
            filterList.Add(filterDescription);

            filterDescription = new FilterDescription("Aperture", new string[] { "is", "is not", "is greater than", "is less than", "is greater than or equal to", "is less than or equal to" });
            filterList.Add(filterDescription);

            filterDescription = new FilterDescription("Focal Length", new string[] { "is", "is not", "is greater than", "is less than", "is greater than or equal to", "is less than or equal to" });
            filterList.Add(filterDescription);

            filterDescription = new FilterDescription("Camera Model", new string[] { "is", "contains", "doesn't contain", "starts with", "ends with" , "is empty" , "is not empty" });
            filterList.Add(filterDescription);
        }

        private ObservableCollection<SmartSetFilter> filterCollection = new ObservableCollection<SmartSetFilter>();
        private Collection<FilterDescription> filterList = new Collection<FilterDescription>();
        public SmartSetDialog(PhotoDBEntities entities)
        {
            this.photoEntities = entities;
            InitializeComponent();
            // Include loads each set's SmartSetFilters together with the sets, so ChangeSmartSet
            // can read them straight away.
            this.smartSetCollection = new ObservableCollection<SmartSet>(photoEntities.SmartSets.Include("SmartSetFilters"));

            BuildFilterList();
            SmartSetListBox.DataContext = smartSetCollection;
            RulesListView.DataContext = filterCollection;
            FilterTypeComboBox.DataContext = filterList;

        }

        private SmartSet currentSmartSet;
        private ObservableCollection<SmartSet> smartSetCollection;


        private void ChangeSmartSet(SmartSet smartSet)
        {
            this.currentSmartSet = smartSet;
            // A new collection is built, so the DataContext must be set again; from here rule
            // edits go to both this copy and currentSmartSet.SmartSetFilters.
            this.filterCollection = new ObservableCollection<SmartSetFilter>(currentSmartSet.SmartSetFilters);
            RulesListView.DataContext = filterCollection;
            
        }

        private void SmartSetListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SmartSet smartSet = (SmartSet)SmartSetListBox.SelectedItem;
            // SelectedItem is null when nothing is selected, for example after the selected set is
            // removed.
            if (smartSet != null)
            {
                ChangeSmartSet(smartSet);
            }
        }
        private bool SmartSetExists(string name)
        {
            // The match is exact and case-sensitive: "Trip" and "trip" count as different names.
            return this.smartSetCollection.Any(s => s.SmartSetName == name);
        }
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // A name already in use adds nothing and shows no message.
            if (SmartSetExists(SmartSetNameTextBox.Text)) return;

            SmartSet smartSet = SmartSet.New();
            smartSet.SmartSetName = SmartSetNameTextBox.Text;
            photoEntities.AddToSmartSets(smartSet);
            smartSetCollection.Add(smartSet);
            photoEntities.SaveChanges();
            // Selects the new set, which shows an empty rules list.
            ChangeSmartSet(smartSet);

        }

        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is removed until a set is chosen.
            if (currentSmartSet == null) return;

            // The rules list is unbound before its filters are deleted.
            RulesListView.DataContext = null;
            // ToList iterates a copy, so deleting filters cannot change the collection being
            // looped over.
            foreach(SmartSetFilter filter in currentSmartSet.SmartSetFilters.ToList())
            {
                photoEntities.DeleteObject(filter);
            }
            photoEntities.DeleteObject(currentSmartSet);
            smartSetCollection.Remove(currentSmartSet);
            currentSmartSet = null;

            photoEntities.SaveChanges();
            // After this, AddRuleButton_Click returns early because currentSmartSet is null, so
            // the null filterCollection is not used there.
            filterCollection = null;
        }

        private void AddRuleButton_Click(object sender, RoutedEventArgs e)
        {
            if (currentSmartSet == null) return;

            SmartSetFilter filter = SmartSetFilter.New();
            // Stores whatever text the combo boxes show, including text typed into
            // FilterValueComboBox.
            filter.FilterType = FilterTypeComboBox.Text;
            filter.ComparisonType = ComparisonComboBox.Text;
            filter.FilterValue = FilterValueComboBox.Text;
            
            // The filter is added both to the entity's collection, which SaveChanges stores, and
            // to the bound copy, which updates the view.
            currentSmartSet.SmartSetFilters.Add(filter);
            filterCollection.Add(filter);

            photoEntities.SaveChanges();
        }

        private void RemoveRuleButton_Click(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            // The button sits in a rules list row, so its DataContext is that row's
            // SmartSetFilter.
            SmartSetFilter filter = (SmartSetFilter)b.DataContext;
            currentSmartSet.SmartSetFilters.Remove(filter);
            filterCollection.Remove(filter);
            photoEntities.DeleteObject(filter);
            photoEntities.SaveChanges();

        }

        private void FilterTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected FilterDescription supplies the ComparisonList shown in the comparison
            // combo box.
            FilterDescription ft = (FilterDescription)FilterTypeComboBox.SelectedItem;
            BuildComparisonComboBox(ft);
        }
    }
}
