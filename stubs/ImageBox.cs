// Small working replacement for Cyotek.Windows.Forms.ImageBox, written from MainForm's calls:
// shows an image at a zoom and scroll offset, fits it, zooms into a dragged rectangle and pans.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
    public enum ImageBoxSelectionMode
    {
        None,
        Zoom
    }

    /// <summary>
    /// Derives from plain Control and has no scroll bars, unlike Cyotek's ImageBox, which is a
    /// scrollable control; the view moves only through the offset.
    /// </summary>
    public class ImageBox : Control
    {
        private Image image;
        private double zoom = 1.0;
        private PointF offset;
        private Point pressPoint;
        private Point lastPoint;
        private Rectangle selection = Rectangle.Empty;

        public ImageBox()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = Color.White;
        }

        /// <summary>Setting a new image keeps the zoom and scroll offset.</summary>
        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        public ImageBoxSelectionMode SelectionMode { get; set; }

        public bool LimitSelectionToImage { get; set; }

        private RectangleF ImageBounds
        {
            get
            {
                if (image == null)
                    return RectangleF.Empty;
                return new RectangleF(offset.X, offset.Y, (float)(image.Width * zoom), (float)(image.Height * zoom));
            }
        }

        public void ZoomToFit()
        {
            if (image == null || image.Width == 0 || image.Height == 0)
                return;
            zoom = Math.Min(ClientSize.Width / (double)image.Width, ClientSize.Height / (double)image.Height);
            if (zoom <= 0)
                zoom = 1.0;
            offset = new PointF((float)((ClientSize.Width - image.Width * zoom) / 2),
                (float)((ClientSize.Height - image.Height * zoom) / 2));
            Invalidate();
        }

        /// <summary>
        /// Only records the press point. Moves and releases act only when the owner calls
        /// ReactToMouseMove and ReactToMouseUp. The wheel does nothing, whereas Cyotek's ImageBox
        /// zooms on the wheel by default.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressPoint = e.Location;
            lastPoint = e.Location;
            base.OnMouseDown(e);
        }

        /// <summary>Grows the selection from the press point in Zoom mode, pans otherwise.</summary>
        public void ReactToMouseMove(MouseEventArgs e)
        {
            if (SelectionMode == ImageBoxSelectionMode.Zoom)
            {
                Rectangle dragged = Rectangle.FromLTRB(Math.Min(pressPoint.X, e.X), Math.Min(pressPoint.Y, e.Y),
                    Math.Max(pressPoint.X, e.X), Math.Max(pressPoint.Y, e.Y));
                if (LimitSelectionToImage)
                    dragged = Rectangle.Intersect(dragged, Rectangle.Round(ImageBounds));
                selection = dragged;
            }
            else
            {
                offset = new PointF(offset.X + e.X - lastPoint.X, offset.Y + e.Y - lastPoint.Y);
            }
            lastPoint = e.Location;
            Invalidate();
        }

        /// <summary>Zooms so that the selected region fills the box (Zoom mode), or ends the pan.</summary>
        public void ReactToMouseUp(MouseEventArgs e)
        {
            if (SelectionMode == ImageBoxSelectionMode.Zoom && selection.Width > 0 && selection.Height > 0)
            {
                double centreX = (selection.X + selection.Width / 2.0 - offset.X) / zoom;
                double centreY = (selection.Y + selection.Height / 2.0 - offset.Y) / zoom;
                zoom *= Math.Min(ClientSize.Width / (double)selection.Width, ClientSize.Height / (double)selection.Height);
                offset = new PointF((float)(ClientSize.Width / 2.0 - centreX * zoom), (float)(ClientSize.Height / 2.0 - centreY * zoom));
            }
            selection = Rectangle.Empty;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (image != null)
            {
                e.Graphics.InterpolationMode = zoom > 1 ? InterpolationMode.NearestNeighbor : InterpolationMode.HighQualityBicubic;
                e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
                e.Graphics.DrawImage(image, ImageBounds);
            }
            if (selection.Width > 0 && selection.Height > 0)
            {
                using (Brush fill = new SolidBrush(Color.FromArgb(64, SystemColors.Highlight)))
                    e.Graphics.FillRectangle(fill, selection);
                e.Graphics.DrawRectangle(SystemPens.Highlight, selection);
            }
        }
    }
}
