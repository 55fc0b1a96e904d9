/*
 * Defines the photo item that downloads a single image to its local file path. createPhoto builds
 * an item and fills it through setPhotoInfo. Download skips files already on disk, creates the
 * target folder, then fetches the URL with the web request of the item's grandparent. Download
 * returns 2 when the file already exists, 1 when the download succeeds and 0 when it fails.
 */
using System;
using System.IO;
using Obremex.CommonLib.IO;
using Obremex.Download.Core;
namespace Obremex.Download.Album.Taobao
{
    public class mmPhoto:Item
    {  

        public static Item createPhoto(Set album, string id
            , int index, string url
            , string name
            ,string extName=""
            ,string urlBak=""
            , DateTime? dt = null
            ,string description="")
        {
            mmPhoto p = new mmPhoto();
            // The trailing empty string fills the last setPhotoInfo parameter, which createPhoto
            // does not expose.
            p.setPhotoInfo(album, id, index,
                url, name, extName, urlBak,dt,description,"");
            return p;
        }

        public override int Download()
        {
            // An existing file counts as finished: Status becomes Destion, just as after a fresh
            // download, and the return value 2 lets callers tell the two cases apart.
            if (System.IO.File.Exists(this.Filepath))
            {
                this.Status = DownloadStatus.Destion;
                return 2;
            }
            else
            {
                {
                    // The folder is created before the request so Download2File can write the file
                    // even on the album's first photo.
                    string folder = Obremex.CommonLib.IO.Path.getFolder(this.Filepath);
                    Obremex.CommonLib.IO.Path.createFolder(folder);

                    this.Parent.Parent.webRequest.IsAllowAutoRedirect = true;
                    if (this.Parent.Parent.webRequest.Download2File(this.Url
                            , this.Filepath, 2))
                    {
                        this.Status = DownloadStatus.Destion;
                        return 1;
                    }
                    else
                    {
                        this.Status = DownloadStatus.Failed;
                        return 0;
                    }
                }

              
            }
        }

    }
}
