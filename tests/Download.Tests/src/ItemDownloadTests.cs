using System;
using System.IO;
using System.Net;
using System.Threading;
using Obremex.Download.Core;
using Tests.Common;
using Xunit;

namespace Download.Tests
{
    /// <summary>
    /// Item.Download (the core's download of one file) from a local web server into its set's folder.
    /// </summary>
    public class ItemDownloadTests : IDisposable
    {
        private readonly HttpListener _web = new HttpListener();
        private readonly int _port = TestEnv.FreePort();
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own server, port and folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "download-item-" + Guid.NewGuid().ToString("N"));
        private static readonly byte[] Picture = { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 4, 0xFF, 0xD9 };

        public ItemDownloadTests()
        {
            _web.Prefixes.Add("http://127.0.0.1:" + _port + "/");
            _web.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (_web.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _web.GetContext(); } catch { return; }
                if (ctx.Request.Url.AbsolutePath == "/photos/a.jpg")
                {
                    ctx.Response.ContentType = "image/jpeg";
                    ctx.Response.OutputStream.Write(Picture, 0, Picture.Length);
                }
                else
                {
                    // Every other path answers 404, which is what makes the "missing" item fail.
                    ctx.Response.StatusCode = 404;
                }
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            _web.Stop();
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }

        [Fact]
        public void DownloadSavesIntoTheSetFolderSkipsAnExistingFileAndFailsOnAMissingOne()
        {
            Template template = new Template { Name = "测试", Number = "Test" };
            Site site = template.CreateSiteInstance();
            site.Folder = _folder;
            Set set = new Set { Url = "http://127.0.0.1:" + _port + "/album" };
            set.GenerateLocalAlbumFolderPhotoCount(site);
            // The colon in the set name does not reach the folder name: "相册:1" saves under "相册1".
            set.GenerateName("相册:1");
            site.SelectedSets.Add(set);

            // The query string does not reach the file name; the file is "a" plus ".jpg" from the
            // URL path.
            Item photo = Item.createPhoto(set, "1", 1, "http://127.0.0.1:" + _port + "/photos/a.jpg?size=big", "a");
            set.AddPhoto(photo);
            Item missing = Item.createPhoto(set, "2", 2, "http://127.0.0.1:" + _port + "/photos/none.jpg", "b");
            set.AddPhoto(missing);

            string expected = Path.Combine(_folder, "相册1", "a.jpg");
            // Return codes: 1 downloaded, 2 already on disk, 0 failed.
            Assert.Equal(1, photo.Download());
            Assert.Equal(Picture, File.ReadAllBytes(expected));
            Assert.Equal(DownloadStatus.COMPLETE, photo.Status);

            Assert.Equal(2, photo.Download());
            Assert.Equal(DownloadStatus.ALREADY, photo.Status);

            Assert.Equal(0, missing.Download());
            Assert.Equal(DownloadStatus.Failed, missing.Status);
            // A failed download leaves no file behind.
            Assert.False(File.Exists(Path.Combine(_folder, "相册1", "b.jpg")));

            set.GenerateLocalAlbumFolderPhotoCount(site);
            // Only the one saved file counts as local.
            Assert.Equal(1, set.LocalPhotoCount);
        }

        [Fact]
        public void ItemsOfASetThatShareANameEachGetTheirOwnFile()
        {
            Site site = new Template { Number = "Test" }.CreateSiteInstance();
            site.Folder = _folder;
            Set set = new Set { Parent = site, Name = "s" };
            string url = "http://127.0.0.1:" + _port + "/photos/a.jpg";
            // The "?n" suffix makes each URL distinct, though all serve the same picture.
            foreach (string name in new[] { "主图", "主图", "描述" }) set.AddPhoto(Item.createPhoto(set, "", set.Photos.Count + 1, url + "?" + set.Photos.Count, name));
            set.AddPhoto(Item.createPhoto(set, "", 4, url + "?3", "主图", "", "", null, "", "sku"));

            Assert.Equal(new[] { 1, 1, 1, 1 }, set.Photos.ConvertAll(p => p.Download()));
            // Substring skips the folder plus "\s\" (3 characters). The second "主图" becomes "主图2",
            // and the item given "sku" goes into its own subfolder.
            Assert.Equal(new[] { "主图.jpg", "主图2.jpg", "描述.jpg", Path.Combine("sku", "主图.jpg") }, set.Photos.ConvertAll(p => p.Filepath.Substring(_folder.Length + 3).Replace('\\', Path.DirectorySeparatorChar)));
            // The renamed item finds its own file again and reports 2.
            Assert.Equal(2, set.Photos[1].Download());
        }
    }
}
