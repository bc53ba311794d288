/*
 * Draws an image into a target rectangle according to an ImageScaling mode and an ImageAlignment.
 * RenderImage is the entry point. It does nothing for Hide, stretches the image for Stretch, fills
 * with a texture brush for Tile, and hands the TileStretch modes to TileStretchImage, which copies
 * the image's corners unscaled and stretches its edges and middle. Scale and Clip share one path:
 * Scale computes an aspect-preserving factor, AlignRectangle places the sized image inside the
 * target, and the image is drawn under a clip whenever it overflows.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace C1.Win.C1Themes.Shared
{
    static class DrawHelper
    {
        /// <summary>
        /// r is moved relative to its own position, which RenderImage sets to the top-left of
        /// bounds. dx and dy turn negative when r is larger, so it overhangs. Example: bounds width
        /// 100, r width 40, CenterTop gives dx = 60 and an offset of 30. An alignment outside the
        /// listed cases leaves r at the top-left.
        /// </summary>
        static Rectangle AlignRectangle(Rectangle bounds, Rectangle r, ImageAlignment align)
        {
            int dx = bounds.Width - r.Width;
            int dy = bounds.Height - r.Height;
            switch (align)
            {
                case ImageAlignment.LeftTop: break;
                case ImageAlignment.RightTop: r.Offset(dx, 0); break;
                case ImageAlignment.CenterTop: r.Offset(dx / 2, 0); break;
                case ImageAlignment.LeftCenter: r.Offset(0, dy / 2); break;
                case ImageAlignment.RightCenter: r.Offset(dx, dy / 2); break;
                case ImageAlignment.CenterCenter: r.Offset(dx / 2, dy / 2); break;
                case ImageAlignment.LeftBottom: r.Offset(0, dy); break;
                case ImageAlignment.RightBottom: r.Offset(dx, dy); break;
                case ImageAlignment.CenterBottom: r.Offset(dx / 2, dy); break;
            }
            return r;
        }

        /// <summary>
        /// The border is a third of the smaller of the image and the target, and at least 1.
        /// Example: a 30x30 image into 120x60 gives 10x10 corners copied pixel for pixel, with
        /// edges stretched along one axis and the middle along both.
        /// </summary>
        static void TileStretchImage(Graphics g, Image img, Rectangle r, ImageScaling scale)
        {
            Size borderSize = new Size(Math.Max(1, Math.Min(img.Width / 3, r.Width / 3)), Math.Max(1, Math.Min(img.Height / 3, r.Height / 3)));
            switch (scale)
            {
                // With height 0, corners and top/bottom strips are skipped, so only left and right
                // caps plus a stretched middle are drawn.
                case ImageScaling.TileStretchHorizontal: borderSize.Height = 0; break;
                case ImageScaling.TileStretchVertical: borderSize.Width = 0; break;
            }
            Rectangle rectTo, rectFrom;
            if (borderSize.Height > 0 && borderSize.Width > 0)
            {
                // Draw the corners
                rectTo = new Rectangle(r.Location, borderSize);
                rectFrom = new Rectangle(Point.Empty, borderSize);
                g.DrawImage(img, rectTo, rectFrom, GraphicsUnit.Pixel);
                rectTo.X = r.Right - borderSize.Width;
                rectFrom.X = img.Width - borderSize.Width;
                g.DrawImage(img, rectTo, rectFrom, GraphicsUnit.Pixel);
                rectTo = new Rectangle(new Point(r.X, r.Bottom - borderSize.Height), borderSize);
                rectFrom = new Rectangle(new Point(0, img.Height - borderSize.Height), borderSize);
                g.DrawImage(img, rectTo, rectFrom, GraphicsUnit.Pixel);
                rectTo.X = r.Right - borderSize.Width;
                rectFrom.X = img.Width - borderSize.Width;
                g.DrawImage(img, rectTo, rectFrom, GraphicsUnit.Pixel);
            }
            if (borderSize.Height > 0)
            {
                // Draw the top and bottom lines
                rectTo = new Rectangle(r.X + borderSize.Width, r.Y, r.Width - 2 * borderSize.Width, borderSize.Height);
                rectFrom = new Rectangle(borderSize.Width, 0, img.Width - 2 * borderSize.Width, borderSize.Height);
                g.DrawImage(img, rectTo, rectFrom, GraphicsUnit.Pixel);
                // The bottom strip reuses the top strip's rectangles, shifted to the bottom edge
                // in both target and image.
                rectTo.Y = r.Bottom - borderSize.Height;
                rectFrom.Y = img.Height - borderSize.Height;
                g.DrawImage(img, rectTo, rectFrom, GraphicsUnit.Pixel);
            }
            if (borderSize.Width > 0)
            {
                // Draw the left and right lines
                rectTo = new Rectangle(r.X, r.Y + borderSize.Height, borderSize.Width, r.Height - 2 * borderSize.Height);
                rectFrom = new Rectangle(0, borderSize.Height, borderSize.Width, img.Height - 2 * borderSize.Height);
                g.DrawImage(img, rectTo, rectFrom, GraphicsUnit.Pixel);
                rectTo.X = r.Right - borderSize.Width;
                rectFrom.X = img.Width - borderSize.Width;
                g.DrawImage(img, rectTo, rectFrom, GraphicsUnit.Pixel);
            }
            // Draw the middle
            rectTo = new Rectangle(r.X + borderSize.Width, r.Y + borderSize.Height, r.Width - 2 * borderSize.Width, r.Height - 2 * borderSize.Height);
            rectFrom = new Rectangle(borderSize.Width, borderSize.Height, img.Width - 2 * borderSize.Width, img.Height - 2 * borderSize.Height);
            g.DrawImage(img, rectTo, rectFrom, GraphicsUnit.Pixel);
        }

        internal static void RenderImage(Graphics g, Image img, Rectangle rc, ImageScaling scale, ImageAlignment align)
        {
            // Clip leaves both factors at 1, so the image keeps its natural size.
            float sx = 1f, sy = 1f;
            switch (scale)
            {
                case ImageScaling.Hide:
                    // do nothing
                    break;
                case ImageScaling.Stretch:
                    g.DrawImage(img, rc);
                    break;
                case ImageScaling.TileStretch:
                case ImageScaling.TileStretchHorizontal:
                case ImageScaling.TileStretchVertical:
                    TileStretchImage(g, img, rc, scale);
                    break;
                case ImageScaling.Tile:
                    using (TextureBrush tb = new TextureBrush(img, WrapMode.Tile))
                    {
                        // The texture is shifted so its tiles start at the target's top-left
                        // corner.
                        tb.TranslateTransform(rc.X, rc.Y);
                        g.FillRectangle(tb, rc);
                    }
                    break;
                case ImageScaling.Scale:
                    Size szImg = img.Size;
                    if (szImg.Width > 0 && szImg.Height > 0)
                    {
                        // The smaller ratio keeps the aspect ratio. Example: a 200x100 image into
                        // 100x100 gives min(0.5, 1) = 0.5, so it is drawn at 100x50. A zero-sized
                        // image keeps a factor of 1.
                        sx = sy = Math.Min((float)rc.Width / szImg.Width, (float)rc.Height / szImg.Height);
                    }
                    goto case ImageScaling.Clip;
                case ImageScaling.Clip:
                    Rectangle r = rc;
                    // Adding 0.5 before truncation rounds a non-negative size to the nearest
                    // pixel.
                    r.Width = (int)(img.Width * sx + 0.5f);
                    r.Height = (int)(img.Height * sy + 0.5f);
                    r = AlignRectangle(rc, r, align);
                    // When the placed image fits inside the target, it is drawn directly with no
                    // clip change.
                    if (rc.Contains(r))
                    {
                        g.DrawImage(img, r);
                        break;
                    }
                    // The metafile is first drawn into a bitmap, and that bitmap is then drawn
                    // under the clip and disposed.
                    Bitmap bmp = null;
                    if (img is Metafile)
                    {
                        img = bmp = new Bitmap(img);
                    }
                    // bmp stays null for non-metafiles. So using disposes only the bitmap made
                    // here, never the caller's image.
                    using (bmp)
                    using (Region oldClip = g.Clip)
                    {
                        g.IntersectClip(rc);
                        g.DrawImage(img, r);
                        // The previous clip is put back so later drawing on g is not confined to
                        // rc.
                        g.Clip = oldClip;
                    }
                    break;
            }
        }
    }
}
