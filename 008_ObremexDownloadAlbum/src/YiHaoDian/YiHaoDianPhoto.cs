/*
 * Represents one photo of an album and saves it to disk. The static factory fills its fields
 * through setPhotoInfo. Download then fetches Url into Filepath with the web request object two
 * Parent levels up, and reports the outcome both in Status and as a return code.
 */
using System;
using System.IO;
using Obremex.Download.Core;
using Obremex.CommonLib.IO;

namespace Obremex.Download.Album.YiHaoDian
{

    public class YiHaoDianPhoto : Obremex.Download.Core.Item
    {
        public static Obremex.Download.Core.Item createPhoto(Obremex.Download.Core.Set album, string id, int index, string url, string name, string extName = "", string urlBak = "", DateTime? dt = null, string description = "")
        {
            YiHaoDianPhoto photo = new YiHaoDianPhoto();
            // The trailing empty string fills the last setPhotoInfo parameter, which this factory
            // does not expose.
            photo.setPhotoInfo(album, id, index, url, name, extName, urlBak, dt, description, "");

            return photo;
        }
        

        /// <summary>
        /// Returns 2 when the file already exists and nothing is fetched, 1 after a successful
        /// download and 0 on failure.
        /// </summary>
        public override int Download()
        {
            #region 下载
            if (System.IO.File.Exists(this.Filepath))
            {
                this.Status = DownloadStatus.Completed;

                return 2;
            }

            string folder = Obremex.CommonLib.IO.Path.getFolder(this.Filepath);
            Obremex.CommonLib.IO.Path.createFolder(folder);

            // Redirects are switched on for the shared request object, which stays that way for
            // later users of it.
            this.Parent.Parent.webRequest.IsAllowAutoRedirect = true;
            if (this.Parent.Parent.webRequest.Download2File(this.Url, this.Filepath, 2))
            {
                this.Status = DownloadStatus.Completed;

                return 1;
            }

            this.Status = DownloadStatus.Failed;

            return 0;
            #endregion
        }
    }
}
