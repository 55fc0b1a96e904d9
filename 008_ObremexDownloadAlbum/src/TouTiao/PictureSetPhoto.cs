/*
 * Downloads one Toutiao picture-set photo to its Filepath and skips the request when that file
 * already exists; Download returns 2 for an existing file, 1 for a saved download and 0 for a
 * failure.
 */
using Obremex.CommonLib.IO;
using Obremex.CommonLib.Net;
using Obremex.Download.Core;

namespace Obremex.Download.Album.TouTiao
{
    public class PictureSetPhoto : Item
    {
        public override int Download()
        {
            if (System.IO.File.Exists(Filepath))
            {
                Status = DownloadStatus.Completed;
                return 2;
            }
            // The folder is created first so the download can write the file.
            string folder = Path.getFolder(Filepath);
            Path.createFolder(folder);
            PIWebRequest webRequest = new PIWebRequest();
            if (webRequest.Download2File(Url, Filepath, Parent.Parent.cc, 2, false))
            {
                //保存成功
                Status = DownloadStatus.Completed;
                return 1;
            }
            else
            {
                //保存失败
                Status = DownloadStatus.Failed;
                return 0;
            }
        }
    }
}
