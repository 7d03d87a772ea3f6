using System;
using System.Drawing;
using System.Windows.Forms;

namespace PFileViewer
{
    /// <summary>
    /// Draws the window/level ramp over the pixel range of the image's depth, and follows the
    /// window/level while the user drags. Closing it tells the main form.
    /// </summary>
    public class GraphForm : Form
    {
        private readonly MainForm owner;
        private int windowWidth;
        private int windowCentre;
        private int rangeMax;
        private int shift;

        public GraphForm(MainForm owner, int width, int centre, ImageBitsPerPixel bpp, bool signed)
        {
            this.owner = owner;
            ClientSize = new Size(420, 300);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            UpdateWindowLevel(width, centre, bpp, signed);
        }

        public void UpdateWindowLevel(int width, int centre, ImageBitsPerPixel bpp, bool signed)
        {
            windowWidth = width;
            windowCentre = centre;
            rangeMax = bpp == ImageBitsPerPixel.Sixteen ? 65535 : 255;
            // Signed 16-bit pixels are stored shifted by 32768; the axis shows their real values.
            shift = bpp == ImageBitsPerPixel.Sixteen && signed ? 32768 : 0;
            Text = "Window/Level Graph - Width: " + width + ", Level: " + (centre - shift);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle plot = new Rectangle(50, 20, ClientSize.Width - 70, ClientSize.Height - 60);
            if (plot.Width < 1 || plot.Height < 1)
                return;
            Graphics g = e.Graphics;
            g.DrawRectangle(Pens.Black, plot);

            // Output 0 up to the window's minimum, 255 from its maximum, a straight line between.
            float min = windowCentre - windowWidth / 2f, max = windowCentre + windowWidth / 2f;
            Func<float, float> toX = value => plot.Left + plot.Width * Math.Max(0, Math.Min(rangeMax, value)) / rangeMax;
            PointF[] ramp =
            {
                new PointF(plot.Left, plot.Bottom),
                new PointF(toX(min), plot.Bottom),
                new PointF(toX(max), plot.Top),
                new PointF(plot.Right, plot.Top)
            };
            using (Pen rampPen = new Pen(Color.Blue, 2))
                g.DrawLines(rampPen, ramp);

            g.DrawString((-shift).ToString(), Font, Brushes.Black, plot.Left - 10, plot.Bottom + 5);
            g.DrawString((rangeMax - shift).ToString(), Font, Brushes.Black, plot.Right - 30, plot.Bottom + 5);
            g.DrawString("0", Font, Brushes.Black, plot.Left - 20, plot.Bottom - 8);
            g.DrawString("255", Font, Brushes.Black, plot.Left - 35, plot.Top - 6);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            owner.GraphClosed();
        }
    }
}
