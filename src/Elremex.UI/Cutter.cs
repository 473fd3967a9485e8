/*
 * A borderless, maximized form that shows its BackgroundImage unscaled from the top-left, so form
 * coordinates equal image pixels. A left drag updates the selection, which is drawn as a red
 * rectangle. A right click or a double click crops the image to that selection and closes the
 * form. Escape closes it without cropping. The caller sets BackgroundImage before showing the form
 * and reads cutOk and saveBitMap afterwards.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Elremex.UI
{
    /// <summary>
    /// 截图裁剪：全屏显示 BackgroundImage，按住左键拖出区域，右键或双击选定，Esc 取消
    /// </summary>
    public class Cutter : Form
    {
        public bool cutOk { get; private set; }

        public Bitmap saveBitMap { get; private set; }

        private Point start;
        private Rectangle selection;

        public Cutter()
        {
            FormBorderStyle = FormBorderStyle.None;
            WindowState = FormWindowState.Maximized;
            // With no scaling, a mouse point is also a pixel position in the image.
            BackgroundImageLayout = ImageLayout.None;
            DoubleBuffered = true;
            // KeyPreview lets the form see Escape even when a child control has focus.
            KeyPreview = true;
            Cursor = Cursors.Cross;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                start = e.Location;
            }
            else if (e.Button == MouseButtons.Right)
            {
                cut();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left)
            {
                // Taking the min and max normalizes the rectangle so a drag up or to the left
                // still has a positive size. For example, start (100,80) and mouse (40,120) give
                // (40,80)-(100,120), which is 60 by 40.
                selection = Rectangle.FromLTRB(System.Math.Min(start.X, e.X), System.Math.Min(start.Y, e.Y), System.Math.Max(start.X, e.X), System.Math.Max(start.Y, e.Y));
                Invalidate();
            }
        }

        protected override void OnDoubleClick(System.EventArgs e)
        {
            base.OnDoubleClick(e);
            cut();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(Color.Red, 2))
            {
                e.Graphics.DrawRectangle(pen, selection);
            }
        }

        private void cut()
        {
            // Clips the selection to the image. If the selection lies outside the image, or none
            // was made, the area is empty and the form stays open.
            Rectangle area = Rectangle.Intersect(selection, new Rectangle(Point.Empty, BackgroundImage.Size));
            if (area.Width > 0 && area.Height > 0)
            {
                // The cast requires BackgroundImage to be a Bitmap.
                saveBitMap = ((Bitmap)BackgroundImage).Clone(area, BackgroundImage.PixelFormat);
                cutOk = true;
                Close();
            }
        }
    }
}
