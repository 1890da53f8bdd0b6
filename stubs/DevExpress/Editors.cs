// Stand-in for the DevExpress WinForms editors and containers that SolmeVo calls (not the vendor's code):
// each type is built on the System.Windows.Forms control that already does the work.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Data
{
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
}

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    public class AppearanceObject
    {
        public TextOptions TextOptions { get; } = new TextOptions();

        /// <summary>
        /// Always the default control font in this stub, whereas DevExpress returns the font the
        /// appearance object holds.
        /// </summary>
        public Font GetFont()
        {
            return Control.DefaultFont;
        }
    }

    /// <summary>A small window shown at once while work goes on; gone on Close().</summary>
    public class WaitDialogForm : Form
    {
        private readonly Label label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        public WaitDialogForm(string caption, string title)
        {
            Text = title;
            Size = new Size(300, 100);
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            Controls.Add(label);
            Caption = caption;
            Show();
            Refresh();
        }

        public string Caption
        {
            get { return label.Text; }
            set { label.Text = value; label.Refresh(); }
        }
    }
}

namespace DevExpress.XtraEditors
{
    public class XtraUserControl : UserControl
    {
    }

    public class SimpleButton : Button
    {
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }
    }

    public enum SplitPanelVisibility { Both, Panel1, Panel2 }

    /// <summary>A SplitContainer; double-clicking its splitter raises DoubleClick.</summary>
    public class SplitContainerControl : SplitContainer
    {
        public int SplitterPosition
        {
            get { return SplitterDistance; }
            set { SplitterDistance = value; }
        }

        public SplitPanelVisibility PanelVisibility
        {
            get { return Panel1Collapsed ? SplitPanelVisibility.Panel2 : Panel2Collapsed ? SplitPanelVisibility.Panel1 : SplitPanelVisibility.Both; }
            set
            {
                Panel1Collapsed = value == SplitPanelVisibility.Panel2;
                Panel2Collapsed = value == SplitPanelVisibility.Panel1;
            }
        }
    }

    public class RepositoryItemProgressBar : ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class ProgressBarControl : ProgressBar
    {
        public RepositoryItemProgressBar Properties { get; } = new RepositoryItemProgressBar();
    }

    /// <summary>
    /// A CheckedListBox whose items are the DataSource's elements. A user's click raises ItemChecking
    /// (Cancel keeps the old state), then ItemCheck; SetItemChecked raises ItemCheck alone.
    /// </summary>
    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        private object dataSource;
        private bool settingByCode;

        public CheckedListBoxControl()
        {
            base.ItemCheck += OnListItemCheck;
        }

        public event Controls.ItemCheckingEventHandler ItemChecking;

        public new event Controls.ItemCheckEventHandler ItemCheck;

        /// <summary>
        /// Items are copied once when the source is assigned, so later changes to that list are not
        /// shown, unlike DevExpress, which follows a bound list's change notifications.
        /// </summary>
        public new object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                Items.Clear();
                if (value is IEnumerable items)
                {
                    foreach (object item in items)
                        Items.Add(item);
                }
            }
        }

        public object GetItem(int index)
        {
            return Items[index];
        }

        public int FindItem(object item)
        {
            return Items.IndexOf(item);
        }

        public new void SetItemChecked(int index, bool value)
        {
            settingByCode = true;
            try
            {
                base.SetItemChecked(index, value);
            }
            finally
            {
                settingByCode = false;
            }
        }

        private void OnListItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            if (!settingByCode && ItemChecking != null)
            {
                var checking = new Controls.ItemCheckingEventArgs(e.Index);
                ItemChecking(this, checking);
                if (checking.Cancel)
                {
                    e.NewValue = e.CurrentValue;
                    return;
                }
            }
            ItemCheck?.Invoke(this, new Controls.ItemCheckEventArgs(e.Index, e.NewValue));
        }

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, whereas DevExpress controls hold back
        /// property and layout updates between the two calls.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

    public delegate void ItemCheckingEventHandler(object sender, ItemCheckingEventArgs e);

    public class ItemCheckEventArgs : EventArgs
    {
        public ItemCheckEventArgs(int index, CheckState state)
        {
            Index = index;
            State = state;
        }

        public int Index { get; }

        public CheckState State { get; }
    }

    public class ItemCheckingEventArgs : CancelEventArgs
    {
        public ItemCheckingEventArgs(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }
}

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
    }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set { SelectedTab = value; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
