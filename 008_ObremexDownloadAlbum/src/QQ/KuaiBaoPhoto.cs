/*
 * Saves one photo URL to its Filepath and reports the result both in Status and as a return code.
 * The code is 2 when the file already exists, 1 after a successful download and 0 when the
 * download fails. The request passes the cc of the item's parent's parent.
 */
using System.IO;
using Obremex.CommonLib.Net;
using Obremex.Download.Core;
using Obremex.CommonLib.IO;
using Obremex.CommonLib.Encrypt.Base64;

namespace Obremex.Download.Album.QQ
{
    public class KuaiBaoPhoto : Item
    {
        public override int Download()
        {
            // An existing file is counted as done and is never fetched again.
            if (System.IO.File.Exists(this.Filepath))
            {
                this.Status = DownloadStatus.下载完毕;
                return 2;
            }

            string folder = CommonLib.IO.Path.getFolder(this.Filepath);
            // The target folder has to exist before Download2File writes into it.
            CommonLib.IO.Path.createFolder(folder);

            PIWebRequest req = new PIWebRequest();
            bool result = req.Download2File(this.Url, this.Filepath, this.Parent.Parent.cc);
            if (result)
            {
                this.Status = DownloadStatus.下载完毕;
                return 1;
            }

            this.Status = DownloadStatus.下载失败;
            return 0;
        }
    }
}
