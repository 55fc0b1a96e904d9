using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Obremex.Framework.UI.WinForm;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// Watermark, compress, thumbnail and cut images made here (ImageWater, WaterMarkEntity).
    /// </summary>
    [Collection("service")]
    public class ImageWaterTests : IDisposable
    {
        /// <summary>
        /// Each test instance writes its images into its own folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "imagewater-" + Guid.NewGuid().ToString("N"));

        public ImageWaterTests()
        {
            Directory.CreateDirectory(_dir);
        }

        private string Make(string name, int w, int h, Color color)
        {
            string path = Path.Combine(_dir, name);
            using (var bmp = new Bitmap(w, h))
            {
                using (var g = Graphics.FromImage(bmp)) g.Clear(color);
                bmp.Save(path, ImageFormat.Png);
            }
            return path;
        }

        private static bool Near(Color c, Color expected)
        {
            // A tolerance of 40 per channel absorbs JPEG and anti-aliasing shifts.
            return Math.Abs(c.R - expected.R) < 40 && Math.Abs(c.G - expected.G) < 40 && Math.Abs(c.B - expected.B) < 40;
        }

        [Fact]
        public void WatermarksCompressesThumbsAndCuts()
        {
            string photo = Make("photo.png", 400, 300, Color.Blue);
            var wme = new WaterMarkEntity
            {
                text = "相册水印",
                font_family = "DejaVu Sans",
                font_color = Color.White,
                textAlpha = 0,
                textPosition = "Tile",
                pictureFilepath = Make("logo.png", 60, 40, Color.Red),
                pictureAngel = 0,
                pictureAlpha = 0,
                picturePosition = "RightBottom",
            };

            string marked = Path.Combine(_dir, "marked.png");
            Assert.True(ImageWater.Instance.AddWatermark2File(photo, marked, wme));
            using (var img = new Bitmap(marked))
            {
                Assert.Equal(new Size(400, 300), img.Size);
                // the logo sits centred in its 70px square (60px + padding 10) at the bottom right,
                // the text is tiled over the whole picture
                Assert.True(Count(img, new Rectangle(335, 245, 60, 40), Color.Red) > 300);
                // The logo's 70px square starts at x = 330, so no red may appear left of it.
                Assert.Equal(0, Count(img, new Rectangle(0, 0, 330, 300), Color.Red));
                Assert.True(Count(img, new Rectangle(0, 0, 400, 200), Color.White) > 300);
            }

            string jpg = Path.Combine(_dir, "small.jpg");
            // Compressing switches the format to JPEG and keeps the 400x300 size.
            using (var fs = File.OpenRead(marked)) ImageWater.Instance.CompressAsJPG(fs, jpg, 40);
            using (var img = Image.FromFile(jpg))
            {
                Assert.Equal(ImageFormat.Jpeg.Guid, img.RawFormat.Guid);
                Assert.Equal(new Size(400, 300), img.Size);
            }

            // 400x300 into 200x200: scaled to 200x150 between white bands of 25px
            string thumb = Path.Combine(_dir, "thumb.jpg");
            using (var fs = File.OpenRead(photo)) ImageWater.Instance.ThumbAsJPG(fs, thumb, 200, 200);
            using (var img = new Bitmap(thumb))
            {
                Assert.Equal(new Size(200, 200), img.Size);
                // Row 10 lies in the top band (rows 0 to 24), and row 100 lies in the scaled
                // picture (rows 25 to 174).
                Assert.True(Near(img.GetPixel(100, 10), Color.White));
                Assert.True(Near(img.GetPixel(100, 100), Color.Blue));
            }

            string logoOnly = Path.Combine(_dir, "logo-only.jpg");
            ImageWater.Instance.AddPicWatermarkAsJPG(photo, logoOnly, wme);
            using (var img = new Bitmap(logoOnly))
            {
                // (365, 265) is the logo's centre, 35px in from each edge, half of its 70px
                // square.
                Assert.True(Near(img.GetPixel(400 - 35, 300 - 35), Color.Red));
                Assert.True(Near(img.GetPixel(100, 100), Color.Blue));
            }

            // a cut past the edge is trimmed to it
            string cut = Path.Combine(_dir, "cut.jpg");
            // Cutting 100x100 from (350, 250) on a 400x300 image leaves 50x50. (15, 15) maps to
            // the logo centre (365, 265); (48, 48) maps to (398, 298), past the logo, which ends
            // at x 395 and y 285.
            using (var fs = File.OpenRead(logoOnly)) ImageWater.Instance.CutAsJPG(fs, cut, 350, 250, 100, 100);
            using (var img = new Bitmap(cut))
            {
                Assert.Equal(new Size(50, 50), img.Size);
                Assert.True(Near(img.GetPixel(15, 15), Color.Red));
                Assert.True(Near(img.GetPixel(48, 48), Color.Blue));
            }
        }

        [Fact]
        public void AddsTheTextWatermarkAsJPG()
        {
            string jpg = Path.Combine(_dir, "text.jpg");
            using (var font = new Font("DejaVu Sans", 40))
                ImageWater.Instance.AddTextWatermarkAsJPG(Make("white.png", 300, 200, Color.White), "Obremex", jpg, "Middle", font, 0);
            using (var img = new Bitmap(jpg))
                Assert.True(Count(img, new Rectangle(0, 100, 300, 60), Color.White) < 300 * 60 - 500);
        }

        [Fact]
        public void TheDefaultLogoBesideTheProgramIsDrawn()
        {
            // The default logo is looked for under Resource/watermark beside the program. It is
            // made here, and the whole Resource folder is deleted afterwards.
            string folder = Path.Combine(Application.StartupPath, "Resource", "watermark");
            Directory.CreateDirectory(folder);
            try
            {
                File.Copy(Make("Logo.png", 60, 40, Color.Red), Path.Combine(folder, "Logo.png"), true);
                string marked = Path.Combine(_dir, "default-logo.png");
                // Text is off and no pictureFilepath is set, so only the default logo can put red
                // on the picture.
                Assert.True(ImageWater.Instance.AddWatermark2File(Make("white.png", 200, 200, Color.White), marked, new WaterMarkEntity { enableText = false, pictureAlpha = 0 }));
                using (var img = new Bitmap(marked))
                    Assert.True(Count(img, new Rectangle(0, 0, 200, 200), Color.Red) > 1000);
            }
            finally
            {
                Directory.Delete(Path.Combine(Application.StartupPath, "Resource"), true);
            }
        }

        private static int Count(Bitmap img, Rectangle r, Color c)
        {
            int n = 0;
            for (int x = r.Left; x < r.Right; x++)
                for (int y = r.Top; y < r.Bottom; y++)
                    if (Near(img.GetPixel(x, y), c)) n++;
            return n;
        }

        public void Dispose()
        {
            try { Directory.Delete(_dir, true); } catch { }
        }
    }
}
