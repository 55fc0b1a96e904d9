/*
 * Downloads one item straight to its file path, treating a file that already exists as complete.
 */
using System.IO;
using System.Security.Cryptography;

using Obremex.CommonLib.IO;
using Obremex.CommonLib.Net;

using Obremex.Download.Core;

namespace Obremex.Download.Album
{
    public class AutoHomePhoto : Item
    {
        /// <summary>
        /// 下载图片
        /// </summary>
        public override int Download()
        {
            // Return codes are 2 for a file that already exists, 1 for a successful download and 0
            // for a failure.
            if (System.IO.File.Exists(Filepath))
            {
                Status = DownloadStatus.COMPLETE;
                return 2;
            }
            string folder = CommonLib.IO.Path.getFolder(this.Filepath);
            CommonLib.IO.Path.createFolder(folder);


            PIWebRequest piwr = new PIWebRequest();
            // Uses the cookie container of the item's grandparent object.
            if (piwr.Download2File(this.Url, this.Filepath, this.Parent.Parent.cc, 2))
            {
                Status = DownloadStatus.COMPLETE;
                return 1;
            }
            else
            {
                Status = DownloadStatus.FAULT;
                return 0;
            }
        }
    }
}
