/*
 * Shows a goods picture from the Pictures folder under the application's base directory in one
 * window that the whole program shares. The window is created when first needed and again after it
 * has been closed. Refresh calls retitle and reload an already open window, but never open, show
 * or activate one.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Torvoza.Eip.BusinessControl
{
    /// <summary>
    /// 业务控件公共方法。
    /// </summary>
    public static class BusinessControlComm
    {
        private static Form pictureForm;
        private static PictureBox pictureBox;

        /// <summary>
        /// 显示货品图片（程序目录下 Pictures\货号.jpg），全程序共用一个图片窗口。
        /// </summary>
        /// <param name="isRefresh">true：只刷新已打开的窗口，不打开新窗口</param>
        /// <param name="goodsId">货号</param>
        /// <param name="goodsName">货品名称</param>
        public static void ShowPicture(bool isRefresh, string goodsId, string goodsName)
        {
            // A closed modeless form is disposed, so the window counts as open only while the form
            // exists and is not disposed.
            bool isOpen = pictureForm != null && !pictureForm.IsDisposed;
            if (isRefresh && !isOpen) return;

            if (!isOpen)
            {
                pictureForm = new Form();
                pictureForm.Size = new Size(400, 400);
                pictureBox = new PictureBox();
                pictureBox.Dock = DockStyle.Fill;
                pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                pictureForm.Controls.Add(pictureBox);
            }

            pictureForm.Text = goodsId + " " + goodsName;
            string file = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Pictures"), goodsId + ".jpg");
            Image old = pictureBox.Image;
            // Decoding from an in-memory copy of the bytes leaves the jpg on disk unheld; a
            // missing file clears the picture instead of failing.
            pictureBox.Image = File.Exists(file) ? Image.FromStream(new MemoryStream(File.ReadAllBytes(file))) : null;
            // The previous image is disposed only once the box holds its replacement.
            if (old != null) old.Dispose();

            if (!isRefresh)
            {
                pictureForm.Show();
                pictureForm.BringToFront();
                pictureForm.Activate();
            }
        }
    }
}
