/*
 * Keeps two checked lists, Show and Group, in step with the columns of an attached
 * AdvBandedGridView. Setting GridView subscribes to its data-source and drag-drop events. When the
 * data source changes, the handler repopulates the columns, raises BeforeGridViewDataSourceChange,
 * binds both lists to the same column collection and sets each check from visibility,
 * AlwaysHidenColumns and FirstGroupedColumns. Checking an item then shows, hides, groups or
 * ungroups that column, and a drop in the grid copies the column's state back to the lists. Hiding
 * a column can hide its band and ancestor bands once nothing visible is left beneath them.
 */
using AdvBandedGridView = DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView;
using BandedGridColumn = DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn;
using GridBand = DevExpress.XtraGrid.Views.BandedGrid.GridBand;
using DevExpress.XtraEditors.Controls;
using System;

namespace SolmeVo
{
    public partial class BaseGridHelperControl : DevExpress.XtraEditors.XtraUserControl
    {
        private const string GroupDisplayMember = "Name";
        private const string GroupValueMember = "Checked";
        private const string ShowDisplayMember = "Name";
        private const string ShowValueMember = "Checked";

        System.Collections.Generic.List<string> _FirstGroupedColumns = null;
        public System.Collections.Generic.List<string> FirstGroupedColumns
        {
            get
            {
                // Created on first read, so callers can add names before any view is attached, and
                // the getter never returns null.
                if (_FirstGroupedColumns == null) _FirstGroupedColumns = new System.Collections.Generic.List<string>();

                return _FirstGroupedColumns;
            }
        }

        System.Collections.Generic.List<string> _AlwaysHidenColumns = null;
        public System.Collections.Generic.List<string> AlwaysHidenColumns
        {
            get
            {
                // Names in this list are forced hidden and can't be checked in either list.
                if (_AlwaysHidenColumns == null) _AlwaysHidenColumns = new System.Collections.Generic.List<string>();

                return _AlwaysHidenColumns;
            }
        }

        AdvBandedGridView _GridView = null;
        public AdvBandedGridView GridView
        {
            get
            {
                return _GridView;
            }
            set
            {
                // Handlers come off the previous view first, so only the current view drives the
                // lists.
                if (GridView != null)
                {
                    GridView.DataSourceChanged -= new EventHandler(GridView_DataSourceChanged);
                    GridView.DragObjectDrop -= new DevExpress.XtraGrid.Views.Base.DragObjectDropEventHandler(GridView_DragObjectDrop);
                }
                _GridView = value;
                // The lists are only filled from DataSourceChanged, so a data source assigned
                // before this setter runs won't show in the lists until it next changes.
                GridView.DataSourceChanged += new EventHandler(GridView_DataSourceChanged);
                GridView.DragObjectDrop += new DevExpress.XtraGrid.Views.Base.DragObjectDropEventHandler(GridView_DragObjectDrop);
            }
        }

        /// <summary>
        /// Raised after PopulateColumns but before the lists are bound and checked, so a handler
        /// can still change the columns or the two name lists before the checks are computed.
        /// </summary>
        public event EventHandler BeforeGridViewDataSourceChange;

        public string GroupPageCaption
        {
            get
            {
                return tpGroup.Text;
            }
            set
            {
                tpGroup.Text = value;
            }
        }

        public string ShowPageCaption
        {
            get
            {
                return tpShow.Text;
            }
            set
            {
                tpShow.Text = value;
            }
        }

        public BaseGridHelperControl()
        {
            InitializeComponent();
            // ItemChecking can veto a check change, and ItemCheck applies it to the grid.
            clbcShow.ItemChecking += new ItemCheckingEventHandler(clbcShow_ItemChecking);
            clbcShow.ItemCheck += new ItemCheckEventHandler(clbcShow_ItemCheck);
            clbcGroup.ItemChecking += new ItemCheckingEventHandler(clbcGroup_ItemChecking);
            clbcGroup.ItemCheck += new ItemCheckEventHandler(clbcGroup_ItemCheck);
        }

        private void GridView_DataSourceChanged(object sender, EventArgs e)
        {
            // PopulateColumns rebuilds the columns from the new source, which is why both lists
            // are rebound below.
            GridView.PopulateColumns();
            if (BeforeGridViewDataSourceChange != null) BeforeGridViewDataSourceChange(sender, e);
            clbcShow.DataSource = GridView.Columns;
            clbcShow.ValueMember = "FieldName";
            clbcShow.DisplayMember = "FieldName";
            clbcGroup.DataSource = GridView.Columns;
            clbcGroup.ValueMember = "FieldName";
            clbcGroup.DisplayMember = "FieldName";

            GridView.BeginUpdate();

            // The same index i is valid in both lists because both are bound to the same Columns
            // collection.
            for (int i = 0; i < GridView.Columns.Count; i++)
            {
                var c = GridView.Columns[i];
                if (AlwaysHidenColumns.Contains(c.FieldName))
                {
                    clbcShow.SetItemChecked(i, false);
                    SetColumnVisible(c, false);
                    clbcGroup.SetItemChecked(i, false);
                }
                else
                {
                    clbcShow.SetItemChecked(i, c.Visible);
                    clbcGroup.SetItemChecked(i, FirstGroupedColumns.Contains(c.FieldName));
                }
            }
            // Names that match no column give null and are skipped.
            foreach (string s in FirstGroupedColumns)
            {
                var c = GridView.Columns[s];
                if (c == null) continue;
                c.Group();
            }
            GridView.EndUpdate();
        }

        private void clbcShow_ItemChecking(object sender, ItemCheckingEventArgs e)
        {
            var c = (DevExpress.XtraEditors.CheckedListBoxControl)sender;
            // Items are the column objects themselves, because the list is bound to
            // GridView.Columns.
            BandedGridColumn o = (BandedGridColumn)c.GetItem(e.Index);
            if (AlwaysHidenColumns.Contains(o.FieldName))
            {
                // Cancelling keeps an always-hidden column unchecked, so it can't be shown.
                e.Cancel = true;
            }
        }

        private void clbcShow_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            var lb = (DevExpress.XtraEditors.CheckedListBoxControl)sender;
            BandedGridColumn o = (BandedGridColumn)lb.GetItem(e.Index);
            // Only Checked shows the column, and any other state hides it.
            SetColumnVisible(o, e.State == System.Windows.Forms.CheckState.Checked);
        }

        private void clbcGroup_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            var lb = (DevExpress.XtraEditors.CheckedListBoxControl)sender;
            BandedGridColumn o = (BandedGridColumn)lb.GetItem(e.Index);

            // Setting GroupIndex to -1 removes the column from the grouping.
            if (e.State == System.Windows.Forms.CheckState.Checked) o.Group();
            else o.GroupIndex = -1;
        }

        private void clbcGroup_ItemChecking(object sender, ItemCheckingEventArgs e)
        {
            var c = (DevExpress.XtraEditors.CheckedListBoxControl)sender;
            BandedGridColumn o = (BandedGridColumn)c.GetItem(e.Index);
            // This works like the Show check, so an always-hidden column can't be grouped either.
            if (AlwaysHidenColumns.Contains(o.FieldName))
            {
                e.Cancel = true;
            }
        }

        private void GridView_DragObjectDrop(object sender, DevExpress.XtraGrid.Views.Base.DragObjectDropEventArgs e)
        {
            // Only column drops are mirrored, and other drag objects such as bands are ignored.
            if (!(e.DragObject is DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn)) return;

            BandedGridColumn bgc = (BandedGridColumn)e.DragObject;
            // A column dropped into a lower row is moved back to row 0.
            if (bgc.RowIndex >= 1) bgc.RowIndex = 0;
            GridView.BeginUpdate();
            // FindItem gives -1 for a column not in the list, and that list is then left as is.
            int idx = clbcGroup.FindItem(bgc);
            if (idx >= 0)
            {
                clbcGroup.SetItemChecked(idx, bgc.GroupIndex != -1);
            }
            idx = clbcShow.FindItem(bgc);
            if (idx >= 0)
            {
                clbcShow.SetItemChecked(idx, bgc.Visible);
            }
            GridView.EndUpdate();
        }

        /// <summary>
        /// Example: a band holds A and B. Hiding A while B is visible returns early. Hiding B
        /// afterwards finds no visible column and hides the band. Showing a column in a hidden band
        /// shows the band.
        /// </summary>
        public void SetColumnVisible(BandedGridColumn bgc, bool visible)
        {
            bgc.Visible = visible;
            GridBand gb = bgc.OwnerBand;
            if (visible)
            {
                if (gb.Visible) return;
            }
            else
            {
                foreach (BandedGridColumn c in gb.Columns)
                {
                    if (c.Visible) return;
                }
            }
            SetBandVisible(gb, visible);
        }

        /// <summary>
        /// The recursion stops at a band with no parent or whose parent is the view's first band.
        /// When hiding, the parent is hidden only if all its children are hidden. When showing, the
        /// loop can't return early, so each ancestor up to that stop is shown.
        /// </summary>
        public void SetBandVisible(GridBand gb, bool visible)
        {
            gb.Visible = visible;
            GridBand p = gb.ParentBand;
            if (p == null || p == GridView.Bands[0]) return;
            foreach (GridBand b in p.Children)
            {
                if (b.Visible && !visible) return;
            }
            SetBandVisible(p, visible);
        }
    }
}
