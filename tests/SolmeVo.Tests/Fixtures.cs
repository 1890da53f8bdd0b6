/*
 * Shared helpers for the WinForms tests: sample sales and size tables, small JPEG bytes, a shown
 * host form, reflection calls to protected event methods, and readers for exported SpreadsheetML
 * rows. The static constructor points BROWSER at a small script that writes down which file the
 * desktop was asked to open, and WaitOpened collects it. Test parallelization is switched off for
 * the assembly, so that record file and other process-wide settings are used by one test at a
 * time.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SolmeVo.Tests
{
    /// <summary>A host form whose key handling a test can drive.</summary>
    public class HostForm : Form
    {
        /// <summary>
        /// Raises the form's KeyDown directly, without a real keystroke or focus.
        /// </summary>
        public void Press(Keys keys)
        {
            OnKeyDown(new KeyEventArgs(keys));
        }
    }

    /// <summary>Sample data, a shown host, the exported workbook read back, and a desktop that records the files it is handed.</summary>
    public static class Fixtures
    {
        public static readonly XNamespace Ss = "urn:schemas-microsoft-com:office:spreadsheet";
        /// <summary>
        /// A unique temp path per test run; the script writes the opened file's path here, and
        /// WaitOpened reads and then deletes it.
        /// </summary>
        private static readonly string Opened = Path.Combine(Path.GetTempPath(), "solmevo-opened-" + Guid.NewGuid().ToString("N"));

        static Fixtures()
        {
            // xdg-open hands a file to $BROWSER when no desktop handler takes it.
            string script = Opened + ".sh";
            // The script writes its first argument, the path handed to the desktop, into the
            // Opened file.
            File.WriteAllText(script, "echo \"$1\" > " + Opened + "\n");
            Environment.SetEnvironmentVariable("BROWSER", "sh " + script);
        }

        public static DataTable Sales()
        {
            var t = new DataTable();
            t.Columns.Add("货号");
            t.Columns.Add("货品名称");
            // Each row's __SizeClass__ value keys into Sizes(), whose FieldName S1 to S3 matches
            // the suffix after $ in the quantity columns.
            t.Columns.Add("__SizeClass__");
            foreach (string size in new[] { "S1", "S2", "S3" })
                t.Columns.Add("数量$" + size, typeof(int));
            t.Columns.Add("单价", typeof(decimal));
            t.Columns.Add("金额", typeof(decimal));
            t.Rows.Add("T1", "纯棉T恤", "服装", 2, 0, 1, 59m, 177m);
            // T2 has a DBNull S3 and X1 a zero S1, so blank display can be checked for both cases.
            t.Rows.Add("T2", "牛仔裤", "服装", 4, 3, DBNull.Value, 129m, 903m);
            t.Rows.Add("X1", "运动鞋", "鞋", 0, 5, 2, 299m, 2093m);
            return t;
        }

        public static DataTable Sizes()
        {
            var t = new DataTable();
            t.Columns.Add("SizeClass");
            t.Columns.Add("FieldName");
            t.Columns.Add("Size");
            string[] clothes = { "S", "M", "L" }, shoes = { "38", "39", "40" };
            for (int i = 0; i < 3; i++)
            {
                t.Rows.Add("服装", "S" + (i + 1), clothes[i]);
                t.Rows.Add("鞋", "S" + (i + 1), shoes[i]);
            }
            // A size class that no sales row uses.
            t.Rows.Add("帽", "S1", "F");
            return t;
        }

        public static byte[] Jpeg(int width, int height)
        {
            using (var bitmap = new Bitmap(width, height))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }

        public static HostForm Show(Control control)
        {
            var form = new HostForm { Size = new Size(900, 500) };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            // Lets the shown form process queued messages before the test inspects the control.
            Application.DoEvents();
            return form;
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            // Searches all descendants; Single fails the test unless exactly one control has the
            // name, and the cast fails on a wrong type.
            return (T)root.Controls.Find(name, true).Single();
        }

        /// <summary>Calls a protected member of a WinForms control, as the user's mouse would.</summary>
        public static void Raise(object control, string method, object args)
        {
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new[] { args });
        }

        public static XElement[] Rows(string spreadsheetMl)
        {
            // Collects every Row element in the SpreadsheetML namespace, across all worksheets, in
            // document order.
            return XDocument.Load(spreadsheetMl).Descendants(Ss + "Row").ToArray();
        }

        public static string[] Texts(XElement row)
        {
            return row.Elements(Ss + "Cell").Select(c => c.Element(Ss + "Data").Value).ToArray();
        }

        /// <summary>The file last handed to the desktop.</summary>
        public static string WaitOpened()
        {
            // Polls up to 100 times at 100 ms, about ten seconds; if the file never appears,
            // ReadAllText throws and the test fails.
            for (int i = 0; i < 100 && !File.Exists(Opened); i++)
                Thread.Sleep(100);
            // Gives the script time to finish writing after the file first appears.
            Thread.Sleep(100);
            string file = File.ReadAllText(Opened).Trim();
            // Deleted so that the next wait sees only a later hand-off.
            File.Delete(Opened);
            return file;
        }
    }
}
