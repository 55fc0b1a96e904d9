/*
 * Models one downloadable photo. createPhoto builds an instance and fills it through setPhotoInfo.
 * Download saves Url to Filepath using the web request held by Parent.Parent, and returns 1 for a
 * new download, 0 for a failed one and 2 when the file was already on disk.
 */
using Obremex.CommonLib;
using System;

namespace Obremex.Download.Album.FiveHundredPixel
{
    public class FiveHundredPixelPhoto : Core.Item
    {

        /// <summary>
        /// 工厂：生产实例
        /// </summary>
        /// <param name="album"></param>
        /// <param name="id"></param>
        /// <param name="index"></param>
        /// <param name="url"></param>
        /// <param name="name"></param>
        /// <param name="extName"></param>
        /// <param name="urlBak"></param>
        /// <param name="dt"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public static Core.Item createPhoto(Core.Set album, string id, int index, string url, string name, string extName = "", string urlBak = "", System.Nullable<DateTime> dt = null, string description = "")
        {
            var p = new FiveHundredPixelPhoto();
            p.setPhotoInfo(album, id, index, url, name, extName, urlBak, dt, description);

            return p;
        }


        public override int Download()
        {
            // 本地检查
            if (!System.IO.File.Exists(this.Filepath))
            {
                // The target folder is created first so that the download has a directory to write
                // into.
                var pDir = CommonLib.IO.Path.getFolder(this.Filepath);
                CommonLib.IO.Path.createFolder(pDir);

                // The request belongs to Parent.Parent, so this redirect setting stays on that
                // shared object after the call.
                Parent.Parent.webRequest.IsAllowAutoRedirect = true;
                var suc = Parent.Parent.webRequest.Download2File(Url, Filepath, 2);
                if (suc)
                {
                    this.Status = Core.DownloadStatus.已完成;
                    return 1;
                }
                else
                {
                    // The failure is recorded in Status as well as returned, so callers can use
                    // either one.
                    this.Status = Core.DownloadStatus.下载失败;
                    return 0;
                }
            }
            else
            {
                // Only existence is checked, so an earlier partial file counts as done and is not
                // fetched again.
                this.Status = Core.DownloadStatus.已完成;
                return 2;
            }
        }
    }
}
