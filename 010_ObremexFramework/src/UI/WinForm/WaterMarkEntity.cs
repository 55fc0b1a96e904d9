/*
 * Holds the settings for a text watermark and a picture watermark. loadFromConfig fills the fields
 * from the global config under "Picture.AddWaterMark.*" keys, and save2Config writes them back and
 * saves. getWaterMarkImage and getWaterMarkFont each build a GDI+ object from the current field
 * values on first call and cache it in a private field. Later changes to those fields have no
 * effect until the matching reset method disposes the cached object and builds a new one.
 */
using Obremex.CommonLib.App;
using Obremex.CommonLib.Image;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Obremex.Framework.UI.WinForm
{
    public class WaterMarkEntity
    {
        public int textAngel = 0;
        public FontStyle font_style = FontStyle.Regular;
        public int text_offset_x = 0;
        public int text_offset_y = 0;
        public int picture_offset_x = 0;
        public int picture_offset_y = 0;


        #region private fields
        /// <summary>
        /// Cached watermark picture. It stays null until getWaterMarkImage finds the file, and it
        /// is disposed by resetWaterMarkImage.
        /// </summary>
        private Image _imgWaterMark = null;

        /// <summary>
        /// Cached font built from font_family, font_size and font_style. It is disposed by
        /// resetWaterMarkFont.
        /// </summary>
        private Font _font = null;
        #endregion

        /// <summary>
        /// Returns the cached picture, loading and scaling it on first use. It returns null when
        /// the file is missing. Nothing is cached in that case, so every later call checks the disk
        /// again.
        /// </summary>
        public Image getWaterMarkImage()
        {
            if (this._imgWaterMark == null)
            {
                // Only the ".\" prefix is rewritten to the startup folder, so a relative path
                // works whatever the current directory is. Every ".\" occurrence in the string is
                // replaced, not only a leading one. The backslashes then become the platform's
                // separator, which Image.FromFile needs.
                string path = this.pictureFilepath.Replace(".\\", Application.StartupPath + "\\").Replace('\\', Path.DirectorySeparatorChar);
                if (!File.Exists(path))
                {
                    return null;
                }
                this._imgWaterMark = Image.FromFile(path);
                // picture_zoom is a percentage of the original width. A zoom of 0 or less, or
                // exactly 100, keeps the image as loaded. Integer maths multiplies before
                // dividing, so 50% of a 401-pixel width gives 200.
                if (picture_zoom > 0 && picture_zoom != 100)
                {
                    Image temp = this._imgWaterMark;
                    this._imgWaterMark = ImageHelper.Zoom(temp, picture_zoom * temp.Width / 100, 0);
                    // The unscaled original is disposed once Zoom has returned its result, so only
                    // the scaled image stays in the cache.
                    temp.Dispose();
                }

            }
            return this._imgWaterMark;
        }
        /// <summary>
        /// Rebuilds the picture from the current pictureFilepath and picture_zoom. Any caller still
        /// holding the previous Image now has a disposed object. The field ends up null again if
        /// the file is gone.
        /// </summary>
        public void resetWaterMarkImage()
        {
            if (this._imgWaterMark != null)
            {
                this._imgWaterMark.Dispose();
                this._imgWaterMark = null;
            }
            this._imgWaterMark = this.getWaterMarkImage();
        }

        /// <summary>
        /// The font is created once. Later edits to the font fields are ignored until
        /// resetWaterMarkFont runs.
        /// </summary>
        public Font getWaterMarkFont()
        {
            if (this._font == null)
            {
                this._font = new Font(this.font_family, this.font_size, font_style);
            }
            return this._font;
        }
        /// <summary>
        /// Disposes the cached font and builds a new one from the current font fields. References
        /// handed out earlier become disposed.
        /// </summary>
        public void resetWaterMarkFont()
        {
            if (this._font != null)
            {
                this._font.Dispose();
                this._font = null;
            }
            this._font = this.getWaterMarkFont();
        }

        /// <summary>
        /// This initialiser is true, but loadFromConfig falls back to false when the key is absent.
        /// The same applies to enablePicture.
        /// </summary>
        public bool enableText = true;
        public string text = "[此处为水印文字]";
        public int textAlpha = 200;
        public string textPosition = "Tile";
        public string font_family = "宋体";
        public int font_size = 24;
        public Color font_color = Color.Black;
        public int text_padding = 30;

        public bool enablePicture = true;
        public string pictureFilepath = ".\\Resource\\watermark\\Logo.png";
        public int pictureAngel = 45;
        public int pictureAlpha = 200;
        public string picturePosition = "RightTop";
        public int picture_zoom = 100;
        public int picture_padding = 10;
        public int output_quality = 100;

        /// <summary>
        /// Reads every setting, using the same fallbacks as the initialisers except for the two
        /// enable flags. The cached image and font are not refreshed here, so call the reset
        /// methods afterwards if they were already built.
        /// </summary>
        public void loadFromConfig()
        {
            this.enableText = Global.config.getBoolValue("Picture.AddWaterMark.Text.Enable", false);
            this.text = Global.config.getStringValue("Picture.AddWaterMark.Text", "[此处为水印文字]");
            // The colour is stored as an HTML colour string. A missing or empty value becomes the
            // string for black before it is parsed.
            string colorName = Global.config.getValue("Picture.AddWaterMark.Text.Font.Color");
            if (string.IsNullOrEmpty(colorName))
            {
                colorName = ColorTranslator.ToHtml(Color.Black);
            }
            this.font_color = ColorTranslator.FromHtml(colorName);
            this.font_family = Global.config.getStringValue("Picture.AddWaterMark.Text.Font.Family", "宋体");
            this.font_size = Global.config.getIntValue("Picture.AddWaterMark.Text.Font.Size", 24);
            // The style is stored as the integer value of the FontStyle flags. For example, Bold
            // plus Italic is stored as 3 and cast back here.
            int style = Global.config.getIntValue("Picture.AddWaterMark.Text.Font.Style", (int)FontStyle.Regular);
            this.font_style = (FontStyle)style;
            this.textAngel = Global.config.getIntValue("Picture.AddWaterMark.Text.Angle", 0);
            textAlpha = Global.config.getIntValue("Picture.AddWaterMark.Text.Alpha", 200);
            textPosition = Global.config.getStringValue("Picture.AddWaterMark.Text.Position", "Tile");
            text_offset_x = Global.config.getIntValue("Picture.AddWaterMark.Text.Offset.X", 0);
            text_offset_y = Global.config.getIntValue("Picture.AddWaterMark.Text.Offset.Y", 0);
            text_padding = Global.config.getIntValue("Picture.AddWaterMark.Text.Padding", 30);


            this.enablePicture = Global.config.getBoolValue("Picture.AddWaterMark.Picture.Enable", false);
            this.pictureFilepath = Global.config.getStringValue("Picture.AddWaterMark.Picture.Filepath", ".\\Resource\\watermark\\Logo.png");
            this.pictureAngel = Global.config.getIntValue("Picture.AddWaterMark.Picture.Angle", 45);
            pictureAlpha = Global.config.getIntValue("Picture.AddWaterMark.Picture.Alpha", 200);
            picturePosition = Global.config.getStringValue("Picture.AddWaterMark.Picture.Position", "RightTop");
            picture_offset_x = Global.config.getIntValue("Picture.AddWaterMark.Picture.Offset.X", 0);
            picture_offset_y = Global.config.getIntValue("Picture.AddWaterMark.Picture.Offset.Y", 0);
            picture_zoom = Global.config.getIntValue("Picture.AddWaterMark.Picture.Zoom", 100);
            picture_padding = Global.config.getIntValue("Picture.AddWaterMark.Picture.Padding", 10);
            output_quality = Global.config.getIntValue("Picture.AddWaterMark.Output.Quality", 100);
        }

        /// <summary>
        /// Writes every field that loadFromConfig reads under the same keys. Each set call passes
        /// false, and then a single save(false) follows.
        /// </summary>
        public void save2Config()
        {
            Global.config.setBoolValue("Picture.AddWaterMark.Text.Enable", this.enableText, false);
            Global.config.setValue("Picture.AddWaterMark.Text", this.text, false);
            Global.config.setIntValue("Picture.AddWaterMark.Text.Angle", this.textAngel, false);
            Global.config.setIntValue("Picture.AddWaterMark.Text.Alpha", textAlpha, false);
            Global.config.setValue("Picture.AddWaterMark.Text.Position", textPosition, false);
            Global.config.setIntValue("Picture.AddWaterMark.Text.Offset.X", text_offset_x, false);
            Global.config.setIntValue("Picture.AddWaterMark.Text.Offset.Y", text_offset_y, false);
            Global.config.setIntValue("Picture.AddWaterMark.Text.Padding", text_padding, false);
            // ToHtml gives a name for a known colour, such as "Black", and a hex form otherwise.
            // FromHtml in loadFromConfig reads either form.
            Global.config.setValue("Picture.AddWaterMark.Text.Font.Color", ColorTranslator.ToHtml(this.font_color), false);
            Global.config.setValue("Picture.AddWaterMark.Text.Font.Family", this.font_family, false);
            Global.config.setIntValue("Picture.AddWaterMark.Text.Font.Size", this.font_size, false);
            Global.config.setIntValue("Picture.AddWaterMark.Text.Font.Style", (int)this.font_style, false);


            Global.config.setBoolValue("Picture.AddWaterMark.Picture.Enable", this.enablePicture, false);
            Global.config.setValue("Picture.AddWaterMark.Picture.Filepath", this.pictureFilepath, false);
            Global.config.setIntValue("Picture.AddWaterMark.Picture.Angle", this.pictureAngel, false);
            Global.config.setIntValue("Picture.AddWaterMark.Picture.Alpha", pictureAlpha, false);
            Global.config.setValue("Picture.AddWaterMark.Picture.Position", picturePosition, false);
            Global.config.setIntValue("Picture.AddWaterMark.Picture.Offset.X", picture_offset_x, false);
            Global.config.setIntValue("Picture.AddWaterMark.Picture.Offset.Y", picture_offset_y, false);
            Global.config.setIntValue("Picture.AddWaterMark.Picture.Zoom", picture_zoom, false);
            Global.config.setIntValue("Picture.AddWaterMark.Picture.Padding", picture_padding, false);
            Global.config.setIntValue("Picture.AddWaterMark.Output.Quality", output_quality, false);
            // Saving happens once, after all values are set, rather than per key.
            Global.config.save(false);
        }
    }
}
