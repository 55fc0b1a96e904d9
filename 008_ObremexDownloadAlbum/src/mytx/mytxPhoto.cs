/*
 * Saves one photo to its file path and skips the fetch if the file is already on disk. The result
 * is kept in Status and also returned as a number.
 */
using System;
using Obremex.CommonLib.IO;
using Obremex.Download.Core;

namespace Obremex.Download.Album.mytx
{
    public class mytxPhoto : Item
    {

        /// <summary>
        /// Returns 2 when the file already exists, 1 after a successful fetch and 0 on failure.
        /// Status becomes Completed for both 2 and 1, and Error for 0.
        /// </summary>
        public override int Download()
        {
            if (System.IO.File.Exists(this.Filepath))
            {
                this.Status = DownloadStatus.Completed;
                return 2;
            }
            else
            {
                String dir = Path.getFolder(this.Filepath);

                // The target folder is created first so that the fetched file has a place to go.
                Path.createFolder(dir);
                if (CommonLib.Net.Download.Download2File(this.Url, this.Filepath, 2, 10))
                {
                    this.Status = DownloadStatus.Completed;
                    return 1;
                }
                else
                {
                    this.Status = DownloadStatus.Error;
                    return 0;
                }
            }
        }
    }
}
