using System.Drawing.Drawing2D;

namespace Obremex.CommonLib.Image
{
    /// <summary>
    /// 图片处理
    /// </summary>
    public class ImageHelper
    {
        /// <summary>
        /// 缩放成新图片；width 或 height 为 0 时按原图比例算出
        /// </summary>
        public static System.Drawing.Image Zoom(System.Drawing.Image src, int width, int height)
        {
            // Both sizes 0 or less keeps the source size. One of them derives from the other by
            // aspect ratio: an 800x600 source at width 400 gives height 300.
            if (width <= 0 && height <= 0)
            {
                width = src.Width;
                height = src.Height;
            }
            else if (height <= 0)
            {
                height = (int)System.Math.Round((double)src.Height * width / src.Width);
            }
            else if (width <= 0)
            {
                width = (int)System.Math.Round((double)src.Width * height / src.Height);
            }
            // Rounding can reach 0, which Bitmap rejects, hence the minimum of 1. The caller must
            // dispose the result.
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(System.Math.Max(width, 1), System.Math.Max(height, 1));
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.DrawImage(src, 0, 0, bmp.Width, bmp.Height);
            }
            return bmp;
        }
    }
}
