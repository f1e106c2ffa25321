/*
 * A ListView subclass shown in Details view that builds one row per item of its data source. Each
 * column header's Tag names a property, which is read from every item to fill that column's cell.
 * Clicking a header sorts on that column through a shared comparer, flipping direction when the
 * same column is clicked again. A context menu entry copies the header row plus the selected rows,
 * or every row if none is selected, to the clipboard as tab-separated text.
 */
namespace CymeVik.Common.Core.UI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Text;
    using System.Windows.Forms;
    using CymeVik.Common.Core.Utils;

    /// <summary>
    /// The List View Item Comparer is used to determine how items are to be ordered in the list. 
    /// </summary>
    class ListViewItemComparer : IComparer
    {
        #region Fields (2) 

        private int _columnNumber;

        private bool _ascending;

        #endregion Fields 

        #region Properties (2) 

        public int ColumnNumber
        {
            get
            {
                return _columnNumber;
            }
            set
            {
                _columnNumber = value;
            }
        }

        public bool Ascending
        {
            get
            {
                return _ascending;
            }
            set
            {
                _ascending = value;
            }
        }

        #endregion Properties 

        #region Constructors (1) 

        public ListViewItemComparer(bool ascending, int columnNumber)
        {
            _ascending = ascending;
            _columnNumber = columnNumber;
        }

        #endregion Constructors 

        #region Methods (1) 

        // Public Methods (1) 

        public int Compare(object x, object y)
        {
            // Descending order swaps the arguments, so the same comparisons below give the reverse
            // order.
            if (!_ascending)
            {
                object temp = y;

                y = x;
                x = temp;
            }

            // The casts assume ListViewItems with at least _columnNumber + 1 subitems; AddRows
            // gives each row one subitem per column.
            ListViewItem.ListViewSubItem xItem = ((ListViewItem)x).SubItems[_columnNumber];
            ListViewItem.ListViewSubItem yItem = ((ListViewItem)y).SubItems[_columnNumber];
            // If either cell holds a valid date, both go through DateUtils.CompareWithNull;
            // otherwise the plain culture-aware string compare treats numbers as text, so "10"
            // sorts before "9".
            if (DateUtils.IsValidDateTime(xItem.Text) || DateUtils.IsValidDateTime(yItem.Text))
            {
                return DateUtils.CompareWithNull(xItem.Text, yItem.Text);
            }
            return string.Compare(xItem.Text, yItem.Text);
        } 

        #endregion Methods 
    }


    /// <summary>
    /// The data bound list view represents data in a list view control. 
    /// </summary>
    public class DataBoundListView : ListView
    {
        private BindingSource _dataSource;
        private ListViewItemComparer _listViewItemComparer;

        public DataBoundListView()
        {
            this.View = System.Windows.Forms.View.Details;
            this.FullRowSelect = true;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.ColumnClick += 
                new System.Windows.Forms.ColumnClickEventHandler(this.DataBoundListView_ColumnClick);

            _listViewItemComparer = new ListViewItemComparer(true, 0);
            this.ListViewItemSorter = _listViewItemComparer;

            ContextMenuStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.CopyToolStripMenuItem} );
      this.ContextMenuStrip1.Name = "Copy";
            this.ContextMenuStrip1.Size = new System.Drawing.Size(153, 48);
            this.ContextMenuStrip = this.ContextMenuStrip1;
            //
            //CopyToolStripMenuItem
            //
            this.CopyToolStripMenuItem.Name = "CopyToolStripMenuItem";
            this.CopyToolStripMenuItem.Size = new System.Drawing.Size(152,22);
            this.CopyToolStripMenuItem.Text = "Copy";
            this.CopyToolStripMenuItem.Click +=this.CopyToolStripMenuItem_Click;
        }

        public void Copy()
        {
            var s = new StringBuilder();
            int x;
            for (x = 0; x < this.Columns.Count; x++)
            {
                s.Append(this.Columns[x].Text);
                s.Append("\t");
            }
            s.Append("\n");
            // With no selection the whole list is copied; a header line always comes first.
            bool allRows = this.SelectedItems.Count == 0;

            for (int i = 0; i < this.Items.Count; i++)
            {
                if (this.Items[i].Selected || allRows)
                {
                    for (int j = 0; j < this.Columns.Count; j++)
                    {
                        // Reads one subitem per column, which matches the rows AddRows creates.
                        s.Append(this.Items[i].SubItems[j].Text);
                        s.Append("\t");
                    }
                    s.Append("\n");
                }
            }
            Clipboard.SetText(s.ToString());
        }

        public object DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                // The BindingSource wraps the given object and Bind rebuilds every row from it;
                // rows are built only when this property is assigned.
                _dataSource = new BindingSource(value, "");
                Bind();
            }
        }

        private void AddRows()
        {
            // Each header's Tag must hold a property name, matched case-sensitively; a missing
            // property or a null value gives an empty cell, so every row keeps one entry per
            // column.
            PropertyDescriptorCollection props = _dataSource.GetItemProperties(null);

            foreach (object bean in _dataSource.List)
            {
                var values = new List<string>();

                foreach (ColumnHeader header in this.Columns)
                {
                    PropertyDescriptor prop = props.Find((string)header.Tag, false);

                    if (prop == null)
                    {
                        values.Add("");
                        continue;
                    }

                    var value = prop.GetValue(bean);

                    if (value != null)
                    {
                        values.Add(value.ToString());
                    }
                    else
                    {
                        values.Add("");
                    }
                }
                Items.Add(new ListViewItem(values.ToArray()));
            }
        }

        private void Bind()
        {
            // Layout and binding are suspended while the items are cleared and refilled, then
            // resumed in reverse order.
            SuspendLayout();
            _dataSource.SuspendBinding();
            Items.Clear();
            AddRows();
            _dataSource.ResumeBinding();
            ResumeLayout();
        }

        private void DataBoundListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the current sort column flips its direction; clicking another column starts
            // that column ascending.
            if (e.Column == _listViewItemComparer.ColumnNumber)
            {
                _listViewItemComparer.Ascending = !_listViewItemComparer.Ascending;
            }
            else
            {
                _listViewItemComparer.Ascending = true;
                _listViewItemComparer.ColumnNumber = e.Column;
            }
            this.Sort();
        }
        private void CopyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Copy();
        }
        /// <summary>
        /// These fields are set before the constructor body runs, so InitializeComponent can
        /// configure them.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip ContextMenuStrip1
                                = new System.Windows.Forms.ContextMenuStrip();
        private System.Windows.Forms.ToolStripMenuItem CopyToolStripMenuItem
                                = new System.Windows.Forms.ToolStripMenuItem();
    }
}
