// Stand-in for the DevExpress XtraGrid control that SolmeVo calls (not the vendor's code). DevExpress's painting
// and printing are not rebuilt: the control shows a group panel line and a read-only table of the view's rows,
// and its print preview draws the same on a page.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public enum ColumnFilterMode { Value, DisplayText }

    public class NavigatorButton
    {
        public bool Visible { get; set; } = true;
    }

    public class NavigatorButtons
    {
        public NavigatorButton Append { get; } = new NavigatorButton();
        public NavigatorButton Edit { get; } = new NavigatorButton();
        public NavigatorButton Remove { get; } = new NavigatorButton();
        public NavigatorButton EndEdit { get; } = new NavigatorButton();
        public NavigatorButton CancelEdit { get; } = new NavigatorButton();
    }

    public class ControlNavigator
    {
        public string TextStringFormat { get; set; }
        public NavigatorButtons Buttons { get; } = new NavigatorButtons();
    }

    public class GridControl : UserControl, ISupportInitialize
    {
        private readonly Label groupPanel = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
        private readonly ListView table = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false, AllowColumnReorder = true };
        private BaseView mainView;
        private object dataSource;

        public GridControl()
        {
            Controls.Add(table);
            Controls.Add(groupPanel);
            table.SelectedIndexChanged += (sender, e) =>
            {
                if (table.SelectedItems.Count > 0 && MainView is GridView view)
                    view.FocusedRowHandle = (int)table.SelectedItems[0].Tag;
            };
            table.ColumnReordered += (sender, e) => mainView?.OnDragObjectDrop(e.Header.Tag);
            RefreshView();
        }

        public event EventHandler DataSourceChanged;

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        /// <summary>
        /// Stored but never read here, so no navigator appears, unlike XtraGrid, which shows the
        /// embedded navigator when this is true.
        /// </summary>
        public bool UseEmbeddedNavigator { get; set; }

        public ControlNavigator EmbeddedNavigator { get; } = new ControlNavigator();

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                mainView = value;
                if (value != null)
                    value.GridControl = this;
            }
        }

        /// <summary>The bound DataTable: the view's DataSourceChanged comes first, then the control's, then the rows are shown.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                var view = MainView as GridView;
                view?.OnDataSourceChanged();
                DataSourceChanged?.Invoke(this, EventArgs.Empty);
                view?.FocusFirstRow();
                RefreshView();
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal void RefreshView()
        {
            groupPanel.Text = GridLocalizer.Active.GetLocalizedString(GridStringId.GridGroupPanelText);
            table.BeginUpdate();
            table.Items.Clear();
            table.Columns.Clear();
            if (MainView is GridView view)
            {
                List<GridColumn> columns = view.VisibleColumns;
                foreach (GridColumn column in columns)
                    table.Columns.Add(new ColumnHeader { Text = column.Caption, Width = column.Width, Tag = column });
                for (int i = 0; i < view.RowCount; i++)
                {
                    int handle = view.GetVisibleRowHandle(i);
                    table.Items.Add(new ListViewItem(RowTexts(view, handle, columns)) { Tag = handle });
                }
            }
            table.EndUpdate();
        }

        private static string[] RowTexts(GridView view, int handle, List<GridColumn> columns)
        {
            if (view.IsGroupRow(handle))
                return new[] { view.GetGroupRowDisplayText(handle) };
            return columns.Select(c => view.GetRowCellDisplayText(handle, c)).ToArray();
        }

        /// <summary>Opens a preview window with the captions and rows drawn as a page.</summary>
        public void ShowPrintPreview()
        {
            // Draws one fixed-size bitmap page, so rows past its bottom are cut off rather than
            // flowing onto further pages as XtraGrid printing does; the view's OptionsPrint
            // settings are not read.
            var page = new Bitmap(827, 1169);
            using (Graphics g = Graphics.FromImage(page))
            {
                g.Clear(Color.White);
                if (MainView is GridView view)
                {
                    List<GridColumn> columns = view.VisibleColumns;
                    var lines = new List<string[]> { columns.Select(c => c.Caption).ToArray() };
                    for (int i = 0; i < view.RowCount; i++)
                        lines.Add(RowTexts(view, view.GetVisibleRowHandle(i), columns));
                    float y = 40;
                    foreach (string[] texts in lines)
                    {
                        float x = 40;
                        for (int i = 0; i < texts.Length; i++)
                        {
                            g.DrawString(texts[i], Font, Brushes.Black, x, y);
                            x += texts.Length == 1 ? 0 : columns[i].Width;
                        }
                        y += Font.Height + 4;
                    }
                }
            }
            var preview = new Form { Text = "Print Preview", Size = new Size(860, 700), AutoScroll = true };
            preview.Controls.Add(new PictureBox { Image = page, SizeMode = PictureBoxSizeMode.AutoSize });
            preview.Show();
        }
    }
}

namespace DevExpress.XtraGrid.Localization
{
    public enum GridStringId { GridGroupPanelText }

    public class GridLocalizer
    {
        public static GridLocalizer Active { get; set; } = new GridLocalizer();

        public virtual string Language
        {
            get { return "English"; }
        }

        public virtual string GetLocalizedString(GridStringId id)
        {
            return id == GridStringId.GridGroupPanelText ? "Drag a column header here to group by that column" : "";
        }
    }
}
