/*
 * Produces watermarked, compressed, thumbnailed or cropped copies of raster images using
 * System.Drawing. AddWatermark2Image copies the source onto a fresh canvas, then layers an image
 * mark and a text mark on it according to a WaterMarkEntity; the file and stream entry points wrap
 * that drawing around loading and saving. Rotated marks are first drawn into a square transparent
 * tile, which is then placed once at a corner or the centre, or repeated across the whole canvas.
 * The JPEG helpers funnel through CompressAsJPG, which disposes the bitmap it is given, so callers
 * hand over ownership of it. The shared instance also caches one text font built from
 * configuration.
 */
using Obremex.CommonLib.App;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;

namespace Obremex.Framework.UI.WinForm
{
    /// <summary>
    /// Reached through Instance, so the cached _font is shared by every caller of that instance.
    /// </summary>
    public class ImageWater
    {
        #region  value

        /// <summary>
        /// Backing field for Instance; stays null until the first read of Instance.
        /// </summary>
        private static ImageWater _Instance = null;

        /// <summary>
        /// Creates the single instance on first access and returns that same object on every later
        /// access.
        /// </summary>
        public static ImageWater Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new ImageWater();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Five placements numbered from 1, so the enum's default value 0 matches none of them.
        /// </summary>
        public enum MarkPosition
        {
            MP_Left_Top = 1,
            MP_Left_Bottom = 2,
            MP_Right_Top = 3,
            MP_Right_Bottom = 4,
            MP_Middle = 5,
        }

        #endregion

        /// <summary>
        /// Returns a new 24-bit bitmap that the caller must dispose; inputImg is only read and is
        /// left open. The canvas is cleared to white first, so transparent areas of the source come
        /// out white. The image mark is drawn before the text, so text lies on top. The text step
        /// also leaves a translate and rotate transform on the Graphics, which is why nothing is
        /// drawn after it.
        /// </summary>
        public Bitmap AddWatermark2Image(Image inputImg, WaterMarkEntity wme)
        {
            Bitmap bmPicture = new Bitmap(inputImg.Width, inputImg.Height, PixelFormat.Format24bppRgb);
            Graphics gPicture = Graphics.FromImage(bmPicture);
            gPicture.Clear(Color.White);
            gPicture.SmoothingMode = SmoothingMode.HighQuality;
            gPicture.InterpolationMode = InterpolationMode.High;

            gPicture.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            gPicture.CompositingQuality = CompositingQuality.HighQuality;
            gPicture.PixelOffsetMode = PixelOffsetMode.HighQuality;
            gPicture.DrawImage(inputImg, 0, 0, inputImg.Width, inputImg.Height);//绘制背景图

            if (wme.enablePicture)
            {
                AddWatermarkImage(gPicture, inputImg.Width, inputImg.Height, wme);
            }
            if (wme.enableText && !string.IsNullOrEmpty(wme.text))
            {
                AddWatermarkText(gPicture, inputImg.Width, inputImg.Height, wme);
            }

            gPicture.Dispose();
            return bmPicture;
        }

        /// <summary>
        /// Scans the installed encoders for an exact MIME match and returns the first hit, or null
        /// when no encoder has that MIME type.
        /// </summary>
        private ImageCodecInfo GetImageCodecInfo(string mimeType)
        {
            var imageCodecInfo = ImageCodecInfo.GetImageEncoders();
            foreach (var ici in imageCodecInfo)
            {
                if (ici.MimeType == mimeType)
                {
                    return ici;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true only when the watermarked image was written. Any exception is logged and
        /// turns into false. Both bitmaps are disposed in the finally block whatever the outcome.
        /// </summary>
        public bool AddWatermark2File(string input_file, string output_file, WaterMarkEntity wme)
        {
            bool rs = false;
            Image img = null;
            Bitmap bmPicture = null;

            try
            {
                // Image.FromFile keeps the source file open until img is disposed in the finally
                // block, so output_file has to be a different path from input_file.
                img = Image.FromFile(input_file);
                if (img == null)
                {
                    return false;
                }
                bmPicture = AddWatermark2Image(img, wme);
                // The quality value is passed as a long, as the Quality encoder parameter expects.
                EncoderParameter myEncoderParameter = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)wme.output_quality);
                EncoderParameters myEncoderParameters = new EncoderParameters(1);
                myEncoderParameters.Param[0] = myEncoderParameter;
                // Always encodes with the PNG encoder, whatever extension output_file has.
                bmPicture.Save(output_file, GetImageCodecInfo("image/png"), myEncoderParameters);
                rs = true;
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
            }
            finally
            {
                if (img != null)
                {
                    img.Dispose();
                }
                if (bmPicture != null)
                {
                    bmPicture.Dispose();
                }
            }

            return rs;
        }

        /// <summary>
        /// Draws the text mark either as a grid of rotated tiles or as one rotated string anchored
        /// at a corner or the centre.
        /// </summary>
        private void AddWatermarkText(Graphics gPicture, int width, int height, WaterMarkEntity wme)
        {
            // The unrotated size of the text, truncated to whole pixels; w and h drive the corner
            // offsets below.
            SizeF sizef = gPicture.MeasureString(wme.text, wme.getWaterMarkFont());
            int w = (int)sizef.Width;
            int h = (int)sizef.Height;

            float x = 0, y = 0;
            // The default anchor is the centre, so a textPosition that matches no case is drawn
            // like "Middle".
            float t_x = width / 2, t_y = height / 2;
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;

            // textAlpha counts transparency: 0 gives alpha 255 (opaque), 255 gives alpha 0.
            // Color.FromArgb throws when the result falls outside 0 to 255.
            SolidBrush s_brush = new SolidBrush(Color.FromArgb(255 - wme.textAlpha, wme.font_color));
            // Alpha 0, so text drawn with this brush leaves no visible pixels. The visible text
            // comes from s_brush, drawn one pixel down and right.
            SolidBrush d_brush = new SolidBrush(Color.FromArgb(0, wme.font_color));

            if (wme.textPosition == "Tile")
            {
                Bitmap text_bitmap = createTextGraphics(gPicture, wme);
                // One extra row and column cover the remainder. For example, width 1000 and a
                // 300-pixel tile give 1000/300+1 = 4 columns spanning 0 to 1200, with the overflow
                // clipped.
                int x_num = width / text_bitmap.Width + 1;
                int y_num = height / text_bitmap.Height + 1;
                for (int i = 0; i < x_num; i++)
                {
                    for (int j = 0; j < y_num; j++)
                    {
                        // Tiles abut with no gap beyond the padding already inside the tile; the
                        // offset shifts the whole grid.
                        x = i * text_bitmap.Width + wme.text_offset_x;
                        y = j * text_bitmap.Height + wme.text_offset_y;

                        gPicture.DrawImageUnscaled(text_bitmap, (int)x, (int)y);
                    }
                }
                text_bitmap.Dispose();
            }
            else
            {
                switch (wme.textPosition)
                {
                    case "LeftTop":
                        t_x = 0;
                        t_y = 0;
                        // With centred alignment the string is centred on x, so x = w/2 puts its
                        // left edge on the anchor. For w = 200, x = 100, and the text spans 0 to
                        // 200 from the left edge.
                        x = (w / 2);
                        y = 0;
                        break;

                    case "RightTop":
                        t_x = width;
                        t_y = 0;
                        // A negative half-width puts the right edge of the text on the right edge
                        // of the picture.
                        x = -(w / 2);
                        y = 0;
                        break;

                    case "LeftBottom":
                        t_x = 0;
                        t_y = height;
                        x = (w / 2);
                        // Moving up by the text height keeps the line inside the bottom edge.
                        y = -h;
                        break;

                    case "RightBottom":
                        t_x = width;
                        t_y = height;
                        x = -(w / 2);
                        y = -h;
                        break;

                    case "Middle":
                        t_x = width / 2;
                        t_y = height / 2;
                        x = 0;
                        y = 0;
                        break;
                }

                x = x + (float)wme.text_offset_x;
                y = y + (float)wme.text_offset_y;

                // Translating to the anchor before rotating makes the text turn about that corner
                // or the centre, not about the picture origin. The transform is not reset
                // afterwards.
                gPicture.TranslateTransform(t_x, t_y);
                gPicture.RotateTransform(wme.textAngel);

                gPicture.DrawString(wme.text, wme.getWaterMarkFont(), s_brush, x + 1, y + 1, sf);
                gPicture.DrawString(wme.text, wme.getWaterMarkFont(), d_brush, x, y, sf);
            }

            s_brush.Dispose();
            d_brush.Dispose();
        }

        /// <summary>
        /// Renders the rotated text into a square tile centred on its middle, so the tile can be
        /// stamped repeatedly. The caller disposes the returned bitmap.
        /// </summary>
        private Bitmap createTextGraphics(Graphics gPicture, WaterMarkEntity wme)
        {
            SizeF sizef = gPicture.MeasureString(wme.text, wme.getWaterMarkFont());
            int w = (int)sizef.Width;
            int h = (int)sizef.Height;
            // A square of the longer side plus text_padding gives the same canvas for any angle,
            // with padding as margin between tiles. For example, a 240 by 40 string with padding
            // 20 gives a 260 by 260 tile.
            int size = Math.Max(w, h) + wme.text_padding;
            Bitmap bmPicture = new Bitmap(size, size, PixelFormat.Format24bppRgb);
            bmPicture.MakeTransparent();
            Graphics gOffset = Graphics.FromImage(bmPicture);
            // MakeTransparent followed by Clear(Transparent) makes the tile start fully
            // transparent, so only the glyphs cover the picture.
            gOffset.Clear(Color.Transparent); // Mono's MakeTransparent leaves the canvas opaque white

            gOffset.InterpolationMode = InterpolationMode.HighQualityBicubic;
            gOffset.SmoothingMode = SmoothingMode.HighQuality;

            gOffset.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            gOffset.CompositingQuality = CompositingQuality.HighQuality;
            gOffset.PixelOffsetMode = PixelOffsetMode.HighQuality;

            // The origin moves to the tile centre. Text drawn at (0,0) with centred alignment then
            // rotates about the middle of the tile.
            float x = size / 2;
            float y = size / 2;
            float t_x = 0;
            float t_y = 0;
            gOffset.TranslateTransform(x, y);
            gOffset.RotateTransform(wme.textAngel);

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;

            SolidBrush t_brush = new SolidBrush(Color.FromArgb(255 - wme.textAlpha, wme.font_color));
            gOffset.DrawString(wme.text, wme.getWaterMarkFont(), t_brush, t_x + 1, t_y + 1, sf);
            SolidBrush s_brush = new SolidBrush(Color.FromArgb(0, wme.font_color));
            gOffset.DrawString(wme.text, wme.getWaterMarkFont(), s_brush, t_x, t_y, sf);

            t_brush.Dispose();
            s_brush.Dispose();
            gOffset.Dispose();
            return bmPicture;
        }

        /// <summary>
        /// Builds a square tile holding the watermark picture rotated about the tile centre. It
        /// returns null when the entity supplies no image, and the caller then skips the image
        /// mark.
        /// </summary>
        private Bitmap createImageWaterMarkGraphics(Graphics gPicture, WaterMarkEntity wme)
        {
            Image waterImage = wme.getWaterMarkImage();
            if (waterImage == null)
            {
                return null;
            }

            // The tile side is the longer image side plus picture_padding, for the same reason as
            // the text tile.
            int size = Math.Max(waterImage.Width, waterImage.Height) + wme.picture_padding;
            Bitmap bmPicture = new Bitmap(size, size, PixelFormat.Format24bppRgb);
            bmPicture.MakeTransparent();

            Graphics gOffset = Graphics.FromImage(bmPicture);
            gOffset.Clear(Color.Transparent); // Mono's MakeTransparent leaves the canvas opaque white
            gOffset.InterpolationMode = InterpolationMode.HighQualityBicubic;
            gOffset.SmoothingMode = SmoothingMode.HighQuality;
            gOffset.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            gOffset.CompositingQuality = CompositingQuality.HighQuality;
            gOffset.PixelOffsetMode = PixelOffsetMode.HighQuality;

            gOffset.TranslateTransform(size / 2, size / 2);
            gOffset.RotateTransform(wme.pictureAngel);

            // Negative half sizes centre the picture on the translated origin, so rotation happens
            // about the picture's own middle.
            int imgLeft = -waterImage.Width / 2;
            int imgTop = -waterImage.Height / 2;
            gOffset.DrawImage(waterImage, new Rectangle(imgLeft, imgTop, waterImage.Width, waterImage.Height), 0, 0, waterImage.Width, waterImage.Height, GraphicsUnit.Pixel);

            return bmPicture;
        }

        /// <summary>
        /// Stamps the picture tile, faded by a colour matrix, either once at a named position or
        /// repeated over the whole canvas. It does nothing when there is no watermark image.
        /// </summary>
        private void AddWatermarkImage(Graphics gPicture, int width, int height, WaterMarkEntity wme)
        {
            Bitmap bmPicture = createImageWaterMarkGraphics(gPicture, wme);
            if (bmPicture == null)
            {
                return;
            }

            ImageAttributes imageAttributes = new ImageAttributes();
            ColorMap colorMap = new ColorMap();
            // pictureAlpha counts transparency: 0 keeps full opacity, 255 makes the mark
            // invisible. For example, pictureAlpha 51 gives 1 - 51/255 = 0.8.
            float transparency = 1.0F - 1.0F * wme.pictureAlpha / 255F;
            // The identity matrix, except that the alpha row scales each pixel's alpha by
            // transparency; colours are left unchanged.
            ColorMatrix colorMatrix = new ColorMatrix(new float[][] {
                   new float[]{1.0F,  0.0F,  0.0F,  0.0F,  0.0F},
                   new float[]{0.0F,  1.0F,  0.0F,  0.0F,  0.0F},
                   new float[]{0.0F,  0.0F,  1.0F,  0.0F,  0.0F},
                   new float[]{0.0F,  0.0F,  0.0F,  transparency, 0.0F},
                   new float[]{0.0F,  0.0F,  0.0F,  0.0F,  1.0F}});

            imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

            float x = 0, y = 0;
            if (wme.picturePosition == "Tile")
            {
                // The tile is square, so maxLen equals both its width and its height. The counts
                // follow the same "+1 to cover the remainder" rule as the text tiles.
                int maxLen = Math.Max(bmPicture.Width, bmPicture.Height);
                int x_num = width / maxLen + 1;
                int y_num = height / maxLen + 1;

                float x2 = 0, y2 = 0;
                for (int i = 0; i < x_num; i++)
                {
                    for (int j = 0; j < y_num; j++)
                    {
                        x2 = i * bmPicture.Width + wme.picture_offset_x;
                        y2 = j * bmPicture.Height + wme.picture_offset_y;
                        gPicture.DrawImage(bmPicture, new Rectangle((int)x2, (int)y2, bmPicture.Width, bmPicture.Height), 0, 0, bmPicture.Width, bmPicture.Height, GraphicsUnit.Pixel, imageAttributes);
                    }
                }
            }
            else
            {
                // A position that matches no case leaves x and y at 0, the same as "LeftTop".
                switch (wme.picturePosition)
                {
                    case "LeftTop":
                        x = 0;
                        y = 0;
                        break;

                    case "RightTop":
                        x = width - bmPicture.Width;
                        y = 0;
                        break;

                    case "RightBottom":
                        x = width - bmPicture.Width;
                        y = height - bmPicture.Height;
                        break;

                    case "LeftBottom":
                        x = 0;
                        y = height - bmPicture.Height;
                        break;

                    case "Middle":
                        // Integer division centres the tile. If the tile is larger than the
                        // picture, the values go negative and the tile overhangs both sides
                        // equally.
                        x = (width - bmPicture.Width) / 2;
                        y = (height - bmPicture.Height) / 2;
                        break;
                }
                gPicture.DrawImage(bmPicture, new Rectangle((int)x, (int)y, bmPicture.Width, bmPicture.Height), 0, 0, bmPicture.Width, bmPicture.Height, GraphicsUnit.Pixel, imageAttributes);
            }

            imageAttributes.Dispose();
        }

        #region new

        /// <summary>
        /// 将图片流对象转换为Bitmap
        /// </summary>
        /// <param name="inputStream">文件流</param>
        /// <returns></returns>
        public Bitmap GetBitmapFromStream(Stream inputStream)
        {
            // Builds the Bitmap straight from the stream; the caller owns the result.
            System.Drawing.Bitmap bmpReturn = new System.Drawing.Bitmap(inputStream);
            return bmpReturn;
        }

        /// <summary>
        /// 压缩一个bitmap图片
        /// </summary>
        /// <param name="bmp">bitmap对象</param>
        /// <param name="saveFilePath">保存</param>
        /// <param name="quality">质量</param>
        public void CompressAsJPG(System.Drawing.Bitmap bmp, string saveFilePath, int quality)
        {
            // quality is handed to the JPEG encoder unchanged; 100 is what the other methods here
            // use.
            System.Drawing.Imaging.EncoderParameter myEncoderParameter = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
            System.Drawing.Imaging.EncoderParameters myEncoderParameters = new System.Drawing.Imaging.EncoderParameters(1);
            myEncoderParameters.Param[0] = myEncoderParameter;
            bmp.Save(saveFilePath, GetImageCodecInfo("image/jpeg"), myEncoderParameters);
            // Takes ownership: bmp is disposed once Save returns, so callers must not use it
            // afterwards. Dispose is reached only when Save succeeds.
            bmp.Dispose();
        }

        /// <summary>
        /// 将图片保存成指定质量格式（压缩）
        /// </summary>
        /// <param name="inputStream">图片流</param>
        /// <param name="saveFilePath">要保存的路径(包含保存名称)</param>
        /// <param name="quality">要保存的图片质量</param>
        public void CompressAsJPG(Stream inputStream, string saveFilePath, int quality)
        {
            System.Drawing.Bitmap bmpReturn = GetBitmapFromStream(inputStream);
            this.CompressAsJPG(bmpReturn, saveFilePath, quality);
        }

        /// <summary>
        /// 产生居中固定大小图片，不足的地方会用白色填充
        /// </summary>
        /// <param name="inputStream">图片流</param>
        /// <param name="saveFilePath">新图要保存的路径</param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void ThumbAsJPG(Stream inputStream, string saveFilePath, int width, int height)
        {
            System.Drawing.Image img = System.Drawing.Image.FromStream(inputStream);
            // An image already at the target size is re-encoded at quality 100 without resizing.
            if (img.Width == width && img.Height == height)
            {
                try
                {
                    CompressAsJPG(new System.Drawing.Bitmap(img), saveFilePath, 100);
                }
                finally
                {
                    img.Dispose();
                }
                return;
            }

            int toWidth = 0, toHeight = 0, x = 0, y = 0;
            // This is the target height-to-width ratio. Comparing img.Width * w_h with img.Height
            // tells whether the source is relatively wider than the target.
            double w_h = (double)height / (double)width;//需要缩放的比例
            // Example for a 200 by 100 target (w_h 0.5): a 400 by 100 source gives 200 > 100, so
            // it is wider. It becomes 200 by 50 with y = (100-50)/2 = 25.
            if ((double)img.Width * w_h > (double)img.Height)//如果比较宽
            {
                toWidth = width;
                toHeight = (int)((double)img.Height * (double)toWidth / (double)img.Width);
                x = 0;
                y = (height - toHeight) / 2;
            }
            else//比较窄，先保证高度足够
            {
                // Example: a 100 by 400 source into 200 by 100 gives toHeight 100 and toWidth 25,
                // so x = (200-25)/2 = 87 in integer division.
                toHeight = height;
                toWidth = (int)((double)img.Width * (double)toHeight / (double)img.Height);
                x = (width - toWidth) / 2;
                y = 0;
            }
            // Rounding of the scaled side can make it slightly exceed the target; clamping keeps
            // the drawing origin on the canvas.
            if (x < 0) x = 0;
            if (y < 0) y = 0;

            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            System.Drawing.Graphics g2 = System.Drawing.Graphics.FromImage(bitmap);
            //设置背景色白色
            g2.Clear(System.Drawing.Color.White);
            g2.DrawImage(img, new System.Drawing.Rectangle(x, y, toWidth, toHeight));
            // The source image is no longer needed once it has been drawn scaled onto the white
            // canvas.
            img.Dispose();

            try
            {
                CompressAsJPG(bitmap, saveFilePath, 100);
            }
            catch
            {
                // Any failure while encoding is rethrown as a new plain Exception with a fixed
                // message.
                throw new Exception("图片压缩时出现错误");
            }
            finally
            {
                bitmap.Dispose();
                g2.Dispose();
            }
        }

        /// <summary>
        /// 裁剪Bitmap中指定矩形，并将裁剪的矩形转化为jpg格式。
        /// </summary>
        /// <param name="bmp">Bitmap对象</param>
        /// <param name="saveFilePath">新图要保存的路径含名称</param>
        /// <param name="x">矩形开始位置的横坐标</param>
        /// <param name="y">矩形开始位置的纵坐标</param>
        /// <param name="width">矩形宽度</param>
        /// <param name="height">矩形高度</param>
        public void CutAsJPG(System.Drawing.Bitmap bmp, string saveFilePath, int x, int y, int width, int height)
        {
            // A start point outside the image saves the whole image instead of a crop.
            int maxWidth = bmp.Width, maxHeight = bmp.Height;
            if (x >= maxWidth || y >= maxHeight)
            {
                this.CompressAsJPG(bmp, saveFilePath, 100);
                return;
            }
            // Width and height are shrunk to what remains of the image. For example, an 800-wide
            // image with x = 700 and width 200 gives width 100.
            if ((x + width) > maxWidth)
            {
                width = maxWidth - x;
            }
            if ((y + height) > maxHeight)
            {
                height = maxHeight - y;
            }

            System.Drawing.Bitmap source = new System.Drawing.Bitmap(width, height, PixelFormat.Format24bppRgb);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(source);
            g.DrawImage(bmp, new Rectangle(0, 0, width, height), new Rectangle(x, y, width, height), GraphicsUnit.Pixel);
            g.Dispose();
            // The input bitmap is disposed here, and source is disposed inside CompressAsJPG, so
            // this method owns both.
            bmp.Dispose();
            this.CompressAsJPG(source, saveFilePath, 100);
        }

        /// <summary>
        /// 将图片文件流裁切为jpg文件
        /// </summary>
        /// <param name="inputStream">图片流</param>
        /// <param name="saveFilePath">保存路径</param>
        /// <param name="x">矩形开始横坐标</param>
        /// <param name="y">矩形开始纵坐标</param>
        /// <param name="width">矩形宽度</param>
        /// <param name="height">矩形高度</param>
        public void CutAsJPG(Stream inputStream, string saveFilePath, int x, int y, int width, int height)
        {
            Bitmap bmp = GetBitmapFromStream(inputStream);
            this.CutAsJPG(bmp, saveFilePath, x, y, width, height);
        }

        /// <summary>
        /// 在图片上增加图片水印,保存Jpg格式
        /// </summary>
        /// <param name="inputStream">原图片流</param>
        /// <param name="saveFilePath">增加水印后图片路径</param>
        /// <param name="wme">水印设置</param>
        public void AddPicWatermarkAsJPG(Stream inputStream, string saveFilePath, WaterMarkEntity wme)
        {
            // Only the image mark is applied here, and it is applied without checking
            // enablePicture; text settings are ignored.
            System.Drawing.Image img = System.Drawing.Image.FromStream(inputStream);

            System.Drawing.Bitmap bmPicture = new Bitmap(img.Width, img.Height, PixelFormat.Format24bppRgb);
            Graphics gPicture = Graphics.FromImage(bmPicture);
            gPicture.Clear(Color.Transparent);
            gPicture.SmoothingMode = SmoothingMode.HighQuality;
            gPicture.InterpolationMode = InterpolationMode.High;
            gPicture.DrawImage(img, 0, 0, img.Width, img.Height);//绘制背景图

            AddWatermarkImage(gPicture, img.Width, img.Height, wme);

            try
            {
                this.CompressAsJPG(bmPicture, saveFilePath, 100);
            }
            catch
            {
                throw new Exception("图片压缩数据有问题");
            }
            finally
            {
                bmPicture.Dispose();
                // The stream-based image is disposed only after encoding, because GDI+ may read
                // from the stream for as long as the image is alive.
                img.Dispose();
            }
        }

        public void AddPicWatermarkAsJPG(String sourcePath, string saveFilePath, WaterMarkEntity wme)
        {
            // A missing source file makes the call return silently without writing anything.
            if (File.Exists(sourcePath))//如果源图片路径存在
            {
                // The reader only supplies its underlying file stream. The using block keeps that
                // stream open for the whole watermarking call.
                using (StreamReader sr = new StreamReader(sourcePath))
                {
                    this.AddPicWatermarkAsJPG(sr.BaseStream, saveFilePath, wme);
                }
            }
        }

        #endregion

        #region 增加水印文字字体

        private System.Drawing.Font _font = null;

        /// <summary>
        /// Builds the font once from configuration and then returns the cached object. When a key
        /// is empty, the default is written back to configuration. Callers must not dispose the
        /// result; clearTextFont does that.
        /// </summary>
        public System.Drawing.Font getTextFont()
        {
            if (this._font == null)
            {
                //字体
                String family = Obremex.CommonLib.App.Global.config.getValue("Picture.AddWaterMark.Text.Font.Family");
                if (string.IsNullOrEmpty(family))
                {
                    family = "宋体";
                    Obremex.CommonLib.App.Global.config.setValue("Picture.AddWaterMark.Text.Font.Family", family.ToString(), false);
                }
                //字号
                String fs = Obremex.CommonLib.App.Global.config.getValue("Picture.AddWaterMark.Text.Font.Size");
                if (string.IsNullOrEmpty(fs))
                {
                    fs = "36";
                    Obremex.CommonLib.App.Global.config.setValue("Picture.AddWaterMark.Text.Font.Size", fs.ToString(), false);
                }
                // float.Parse uses the current culture and throws on a size that is not a number.
                float flsize = float.Parse(fs);
                //颜色
                String co = Obremex.CommonLib.App.Global.config.getValue("Picture.AddWaterMark.Text.Font.Color");
                if (string.IsNullOrEmpty(co))
                {
                    co = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.Black);
                    Obremex.CommonLib.App.Global.config.setValue("Picture.AddWaterMark.Text.Font.Color", co.ToString(), false);
                }
                System.Drawing.ColorTranslator.FromHtml(co);
                //效果
                System.Drawing.FontStyle flstyle = (System.Drawing.FontStyle)Obremex.CommonLib.App.Global.config.getIntValue("Picture.AddWaterMark.Text.Font.Style", 0);

                this._font = new System.Drawing.Font(family, flsize, flstyle);
            } return this._font;
        }

        /// <summary>
        /// Disposes and forgets the cached font, so the next getTextFont call re-reads
        /// configuration.
        /// </summary>
        public void clearTextFont()
        {
            if (this._font != null) {
                this._font.Dispose();
                this._font = null;
            }
        }

        /// <summary>
        /// Unlike AddPicWatermarkAsJPG, an encoding failure here is logged, not thrown. Both
        /// bitmaps are still disposed.
        /// </summary>
        private void AddTextWatermarkAsJPG(Stream inputStream, String text, string saveFilePath, String position, System.Drawing.Font font,int angle)
        {
            System.Drawing.Image img = System.Drawing.Image.FromStream(inputStream);
            System.Drawing.Bitmap img2 = this.getAddTextWatermark(img, text, position, font, angle);

            try
            {
                this.CompressAsJPG(img2, saveFilePath, 100);
            }
            catch(Exception ex) {
                Obremex.CommonLib.App.Log.OutputException(ex);
            }
            finally
            {
                img2.Dispose();
                img.Dispose();
            }
        }

        /// <summary>
        /// Returns a new bitmap the caller must dispose. Only text, position, font and angle are
        /// set on the entity; every other watermark setting keeps whatever default WaterMarkEntity
        /// gives it.
        /// </summary>
        public System.Drawing.Bitmap getAddTextWatermark(System.Drawing.Image inputImg, String text, String position, System.Drawing.Font font, int angle)
        {
            System.Drawing.Bitmap bmPicture = new Bitmap(inputImg.Width, inputImg.Height, PixelFormat.Format24bppRgb);
            Graphics gPicture = Graphics.FromImage(bmPicture);
            gPicture.Clear(Color.White);
            gPicture.SmoothingMode = SmoothingMode.HighQuality;
            gPicture.InterpolationMode = InterpolationMode.High;
            gPicture.DrawImage(inputImg, 0, 0, inputImg.Width, inputImg.Height);
            // Font size is truncated to an int, so 10.5 becomes 10.
            AddWatermarkText(gPicture, inputImg.Width, inputImg.Height, new WaterMarkEntity { text = text, textPosition = position, font_family = font.FontFamily.Name, font_size = (int)font.Size, font_style = font.Style, textAngel = angle });
            gPicture.Dispose();

            return bmPicture;
        }

        public void AddTextWatermarkAsJPG(String sourcePath, String text, string saveFilePath, String position, System.Drawing.Font font, int angle)
        {
            // A missing source file makes the call return silently. The reader's stream stays open
            // until watermarking and saving are done.
            if (File.Exists(sourcePath))
            {
                using (StreamReader sr = new StreamReader(sourcePath))
                {
                    this.AddTextWatermarkAsJPG(sr.BaseStream, text, saveFilePath, position, font, angle);
                }
            }
        }

        #endregion
    }
}
