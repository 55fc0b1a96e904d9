/*
 * Downloads a single album photo to its local file path, skipping the transfer when the file
 * already exists. createPhoto builds the instance and fills it through setPhotoInfo. Download
 * returns 2 for an existing file, 1 for a successful transfer and 0 for a failure.
 */
using System;
using Obremex.Download.Core;
using Obremex.CommonLib;
using Obremex.CommonLib.IO;

namespace Obremex.Download.Album.Flickr
{
    public class FlickrPhoto : Item
    {
        public static Item createPhoto(Set album, string id, int index, string url, string name, string extName = "", string urlBak = "", DateTime? dt = null, string description = "")
        {
            var photo = new FlickrPhoto();
            photo.setPhotoInfo(album, id, index, url, name, extName, urlBak, dt, description);
            return photo;
        }

        /// <summary>
        /// Status is ALREADY both after a skip and after a successful download, so only the return
        /// value tells those apart; the web request object is reached through Parent.Parent and has
        /// auto-redirect turned on before the call.
        /// </summary>
        public override int Download()
        {
            if (System.IO.File.Exists(this.Filepath))
            {
                Status = DownloadStatus.ALREADY;
                return 2;
            }

            string folder = Path.getFolder(this.Filepath);
            Path.createFolder(folder);

            Parent.Parent.webRequest.IsAllowAutoRedirect = true;
            if (Parent.Parent.webRequest.Download2File(this.Url, this.Filepath, 2))
            {
                Status = DownloadStatus.ALREADY;
                return 1;
            }

            Status = DownloadStatus.FAIL;
            return 0;
        }
    }
}
