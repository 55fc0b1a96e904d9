/*
 * Downloads one item's URL to its file path and reports the outcome as a number with a matching
 * Status: 2 when the file already exists, 1 after a successful download and 0 on failure.
 */
using System;
using Obremex.CommonLib.IO;
using System.Windows.Forms;
using Obremex.CommonLib.Net;
using Obremex.Download.Core;
using Obremex.Download.Engine;

namespace Obremex.Download.Album.QQ
{
    public class QQGroupPhoto : Item
    {
        public override int Download()
        {
            if (System.IO.File.Exists(this.Filepath))
            {
                this.Status = DownloadStatus.完毕;
                // An existing file counts as done, so no request is made and nothing is
                // overwritten.
                return 2;
            }

            String folder = Path.getFolder(this.Filepath);
            // The target folder is created first so the download has a directory to write into.
            Path.createFolder(folder);
            PIWebRequest piwr = new PIWebRequest();
            piwr.IOTimeout = 300000;//设置时长为5分钟，方便下载大文件
            if (piwr.Download2BigFile(this.Url, this.Filepath, this.Parent.Parent.cc, 2))
            {
                this.Status = DownloadStatus.完毕;
                return 1;
            }
            else
            {
                this.Status = DownloadStatus.异常;
            }
            return 0;
        }
    }
}
