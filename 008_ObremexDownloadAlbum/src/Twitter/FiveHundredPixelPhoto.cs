using System;
using Obremex.Download.Core;
using System.IO;
using Obremex.CommonLib.IO;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Obremex.CommonLib.Data.JSON;

namespace Obremex.Download.Album.Twitter
{
    /// <summary>
    /// 单张图片
    /// </summary>
    public class FiveHundredPixelPhoto : Item
    {
        public static Item createPhoto(Set album, string id, int index, string url, string name, string extName = "", 
            string urlBak = "", DateTime? dt = null, string description = "")
        {
            FiveHundredPixelPhoto p = new FiveHundredPixelPhoto();
            p.setPhotoInfo(album, id, index, url, name, extName, urlBak, dt, description, "");
           
            return p;
        }
        

        /// <summary>
        /// Returns 2 when the file already exists and nothing is fetched, 1 after a successful
        /// download, 0 on failure.
        /// </summary>
        public override int Download()
        {
            if (System.IO.File.Exists(this.Filepath))
            {
                Status = DownloadStatus.DownloadedSucc;
                return 2;
            }

            string tpath = Obremex.CommonLib.IO.Path.getFolder(this.Filepath);
            // The target folder must exist before the file is written.
            Obremex.CommonLib.IO.Path.createFolder(tpath);

            // This flag is set on the grandparent's request object, so it stays on for later
            // requests made through it.
            Parent.Parent.webRequest.IsAllowAutoRedirect = true;

            if (Parent.Parent.webRequest.Download2File(this.Url, this.Filepath, 2))
            {
                Status = DownloadStatus.DownloadedSucc;
                return 1;
            }
            else
            {
                Status = DownloadStatus.DownloadFail;
                return 0;
            }
        }
    }
}
