/*
 * Same download logic as the Flickr photo type, for another photo source. The factory creates the
 * object and passes every argument to setPhotoInfo. Download checks the target file first, creates
 * its folder, then fetches Url through the grandparent's web request object with redirects
 * allowed.
 */
using Obremex.Download.Core;
using Obremex.CommonLib;
using Obremex.CommonLib.IO;

namespace Obremex.Download.Album.Tumblr
{
    public class FiveHundredPixelPhoto : Item
    {
        public static Item createPhoto(Set album, string id, int index, string url, string name, string extName = "", string urlBak = "", System.DateTime? dt = null, string description = "")
        {
            var photo = new FiveHundredPixelPhoto();
            photo.setPhotoInfo(album, id, index, url, name, extName, urlBak, dt, description);
            return photo;
        }

        /// <summary>
        /// Return codes: 2 means the file was already on disk, 1 means Download2File succeeded, 0
        /// means it failed and Status is set to FAIL.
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
