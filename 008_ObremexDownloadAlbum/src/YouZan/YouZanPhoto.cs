/*
 * A downloadable item for this album source: createPhoto builds one and fills it through
 * setPhotoInfo, and Download writes its Url to Filepath with the web request of the site that owns
 * the parent set.
 */
using System;
using Obremex.CommonLib.Http;
using Obremex.CommonLib.IO;
using Obremex.Download.Core;
namespace Obremex.Download.Album.YouZan {
	public class YouZanPhoto : Item {
		public static Item createPhoto(Obremex.Download.Core.Set album, string id, int index, string url, string name, string extName = "", string urlBak = "", DateTime? dt = null, string description = "") {
			YouZanPhoto photo = new YouZanPhoto();
			photo.setPhotoInfo(album, id, index, url, name, extName, urlBak, dt, description);

			return photo;
		}

		//由外部保证读写
		public override int Download() {
			// Returns 2 without any request when the file already exists, 1 after a successful
			// write and 0 on failure; the first two both leave Status as ReDownload.
			if (System.IO.File.Exists(Filepath)) {
				Status = DownloadStatus.ReDownload;
				return 2;
			}
			string basepath = Path.getFolder(Filepath);
			Path.createFolder(basepath);
			Parent.Parent.webRequest.IsAllowAutoRedirect = true;
			if (Parent.Parent.webRequest.Download2File(Url, Filepath)) {
				Status = DownloadStatus.ReDownload;
				return 1;
			} else {					
				Status = DownloadStatus.Error;
				return 0;
			}
		}
	}
}
