namespace TagFlo
{
    using System;
    using System.Windows.Controls;
    using System.Data;
    using System.Windows;
    using System.Windows.Data;
    using System.IO;
    using System.Data.SqlServerCe;
    using System.Windows.Media;

    /// <summary>
    /// Class to build a SqlTreeViewItem and manage it's data
    /// </summary>
    internal class SqlTreeViewItem : TreeViewItem
    {
        private DataTable treeItemDataTable;
        private string _table;
        private string _column;

        /// <summary>
        /// Gets the name of the Table associated with the ITem.
        /// </summary>
        public string Table
        {
            get { return _table; }
        }
        /// <summary>
        /// Gets the name of the column associated with the item.
        /// </summary>
        public string Column
        {
            get { return _column; }
        }

        /// <summary>
        /// Updates the SQL Tree.
        /// </summary>
        /// <param name="conn">The connection.</param>
        public void UpdateSqlTree(SqlCeConnection conn)
        {
            // The table field supplies the selected column and the column field supplies the FROM
            // table, so constructor arguments must be passed in that crossed order.
            string sqlSelectQuery = "SELECT DISTINCT " + _table + " FROM " + _column + ";";
            try
            {
                SqlCeDataAdapter sda = new SqlCeDataAdapter(sqlSelectQuery, conn);
                treeItemDataTable.Clear();
                sda.Fill(treeItemDataTable);
            }
            catch (SqlCeException ex)
            {
                // Query failures are swallowed, leaving the table empty after Clear so the node
                // simply shows no children.
                ex.Message.ToString();
            }
            catch (System.Exception ex)
            {
                ex.Message.ToString();
            }
        }

        private void BuildTreeItem()
        {
            Binding b = new Binding();
            b.Source = this.treeItemDataTable;
            b.Mode = BindingMode.OneWay;
            this.SetBinding(TreeViewItem.ItemsSourceProperty, b);

            Binding b2 = new Binding();
            // Binds each child to the first result column, so the SELECT must return the grouped
            // value as its first column. A failed query leaves no columns, and then the selected
            // column's name is used.
            b2.Path = new PropertyPath(this.treeItemDataTable.Columns.Count > 0 ? this.treeItemDataTable.Columns[0].ColumnName : _table);
            b2.Mode = BindingMode.OneWay;

            // Values for these metadata columns are shown through a converter; any other name
            // displays the raw stored value.
            switch (_table)
            {
                case "Rating" :
                    b2.Converter = new RatingConverter();
                    break;
                case "IsoSpeed":
                    b2.Converter = new IsoSpeedConverter();
                    break;
                case "ExposureTime":
                    b2.Converter = new ExposureTimeConverter();
                    break;
                case "ExposureMode":
                    b2.Converter = new ExposureModeConverter();
                    break;
                case "LensAperture":
                    b2.Converter = new LensApertureConverter();
                    break;
                case "FocalLength":
                    b2.Converter = new FocalLengthConverter();
                    break;
                case "WhiteBalanceMode":
                    b2.Converter = new WhiteBalanceConverter();
                    break;
            }

            FrameworkElementFactory fef = new FrameworkElementFactory(typeof(TextBlock));
            fef.SetValue(TextBlock.ForegroundProperty, Brushes.Blue);
            fef.SetBinding(TextBlock.TextProperty, b2);
            DataTemplate dt = new DataTemplate();
            dt.VisualTree = fef;
            this.ItemTemplate = dt;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="SqlTreeViewItem"/> class.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="table">The table.</param>
        /// <param name="column">The column.</param>
        /// <param name="conn">The conn.</param>
        public SqlTreeViewItem(string header, string table, string column, SqlCeConnection conn)
        {
            _table = table;
            _column = column;
            treeItemDataTable = new DataTable("TreeItemTable");
            // The data table must be filled before BuildTreeItem, which reads its first column
            // name to build the item binding.
            UpdateSqlTree(conn);
            BuildTreeItem();
            this.Header = header;
        }
    }
}
