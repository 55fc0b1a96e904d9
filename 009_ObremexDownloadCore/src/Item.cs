using System;
using Obremex.CommonLib.App;
using Obremex.CommonLib.IO;
using Obremex.CommonLib.Net;

namespace Obremex.Download.Core
{
    /// <summary>
    /// 图集中的一个文件（图片、视频……）
    /// </summary>
    public class Item : IGatherObject
    {
        public Item()
        {
            // Every string starts as "", so the path and name fallbacks only have to test for
            // empty.
            Id = "";
            Name = "";
            Url = "";
            UrlBak = "";
            ExtName = "";
            Description = "";
            Refer = "";
            GroupName = "";
            AutoJoinGroup = "";
            FormatConvert = "";
            SP = FW2SecurityProtocol.None;
            Status = DownloadStatus.Waiting;
        }

        public string Id { get; set; }
        public int Index { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// 备用地址：Url 下载失败时使用
        /// </summary>
        public string UrlBak { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// 扩展名，带点，如 ".jpg"
        /// </summary>
        public string ExtName { get; set; }
        public DateTime? Time { get; set; }
        public string Description { get; set; }
        public Set Parent { get; set; }
        public DownloadStatus Status { get; set; }
        public string Refer { get; set; }
        /// <summary>
        /// 子文件夹名（图集文件夹之下）
        /// </summary>
        public string GroupName { get; set; }
        public string AutoJoinGroup { get; set; }
        /// <summary>
        /// "webp2jpg": 下载后另存为 jpg
        /// </summary>
        public string FormatConvert { get; set; }
        /// <summary>
        /// 下载所用的安全协议，None 时不改变请求对象的设置
        /// </summary>
        public FW2SecurityProtocol SP { get; set; }
        /// <summary>
        /// 本文件自己的 Cookie，为空时用站点的 cc
        /// </summary>
        public Cookie cc { get; set; }

        private string _filepath = null;

        /// <summary>
        /// 本地文件路径：图集文件夹 \ [GroupName \] 名称 + 扩展名，除非另行指定；
        /// 图集中前面另一地址的文件已用同一文件夹中的这个名称时，名称后加 Index
        /// </summary>
        public string Filepath
        {
            get
            {
                // A path set directly, as convert2jpg does, wins over the computed one.
                if (!string.IsNullOrEmpty(_filepath)) return _filepath;
                string folder = Parent != null ? Parent.Folder : Site.DefaultSaveFolder();
                if (!string.IsNullOrEmpty(GroupName))
                {
                    folder += "\\" + GroupName;
                }
                string name = fileName();
                // An item not yet in its set's Photos gets -1, so it never gets a suffix.
                int index = Parent != null ? Parent.Photos.IndexOf(this) : -1;
                // Only earlier items are checked, and the check ignores case, so the first file
                // keeps its name. Example: items 1 and 2 have different Urls, both named "a", both
                // ".jpg", in the same group. Item 2 with Index 2 becomes "a2.jpg". Items with the
                // same Url share one path.
                if (index > 0 && Parent.Photos.FindIndex(0, index, p => p.Url != Url && string.Equals(p.GroupName + "\\" + p.fileName() + p.ExtName, GroupName + "\\" + name + ExtName, StringComparison.OrdinalIgnoreCase)) >= 0)
                {
                    name += Index;
                }
                return folder + "\\" + name + ExtName;
            }
            set { _filepath = value; }
        }

        /// <summary>
        /// 文件名（不含扩展名）：名称，没有时 Id，再没有时 Index
        /// </summary>
        private string fileName()
        {
            string name = Site.CheckName(Name);
            if (string.IsNullOrEmpty(name)) name = Site.CheckName(Id);
            if (string.IsNullOrEmpty(name)) name = Index.ToString();
            return name;
        }

        /// <summary>
        /// 填写文件信息；扩展名为空时取自地址
        /// </summary>
        public void setPhotoInfo(Set album, string id, int index, string url, string name, string extName, string urlBak, DateTime? dt, string description, string groupName = "")
        {
            Parent = album;
            Id = id ?? "";
            Index = index;
            Url = url ?? "";
            Name = name ?? "";
            UrlBak = urlBak ?? "";
            Time = dt;
            Description = description ?? "";
            GroupName = groupName ?? "";
            // The extension comes from Url, never from UrlBak. "jpg" is stored as ".jpg".
            if (string.IsNullOrEmpty(extName))
            {
                extName = getUrlExtName(Url);
            }
            else if (!extName.StartsWith("."))
            {
                extName = "." + extName;
            }
            ExtName = extName;
        }

        /// <summary>
        /// The extension of the URL's path (query and fragment cut off), "" when it has none that
        /// looks like one.
        /// </summary>
        private static string getUrlExtName(string url)
        {
            if (string.IsNullOrEmpty(url)) return "";
            string path = url;
            int cut = path.IndexOfAny(new char[] { '?', '#' });
            if (cut >= 0) path = path.Substring(0, cut);
            int slash = path.LastIndexOf('/');
            if (slash >= 0) path = path.Substring(slash + 1);
            string ext = Path.getExtName(path);
            // At most 6 characters, dot included, are kept: ".jpeg" is kept, ".aspxyz" gives "".
            if (ext == path || !ext.StartsWith(".") || ext.Length > 6) return "";
            return ext;
        }

        /// <summary>
        /// 生成一个文件
        /// </summary>
        public static Item createPhoto(Set parent, string id, int index, string picture_url, string name, string ext = "", string urlBak = "", DateTime? dt = null, string description = "", string groupName = "")
        {
            Item item = new Item();
            item.setPhotoInfo(parent, id, index, picture_url, name, ext, urlBak, dt, description, groupName);
            return item;
        }

        /// <summary>
        /// 下载到 Filepath：2 = 文件已存在，1 = 已下载，0 = 失败。
        /// The request object is the site's webRequest when the template downloads through it
        /// (DownloadIsUseRequest), otherwise the template's piwrDownload.
        /// </summary>
        public virtual int Download()
        {
            string filepath = Filepath;
            // An existing file counts as done without any request, so a rerun skips it.
            if (System.IO.File.Exists(filepath))
            {
                Status = DownloadStatus.ALREADY;
                return 2;
            }
            // The folder, including any GroupName subfolder, must exist before the file is
            // written.
            Path.createFolder(Path.getFolder(filepath));

            Site site = Parent == null ? null : Parent.Parent;
            PIWebRequest request = null;
            if (site != null)
            {
                // With no template, the site's own webRequest is used.
                if (site.CurrentTemplate != null && !site.CurrentTemplate.DownloadIsUseRequest)
                {
                    request = site.CurrentTemplate.piwrDownload;
                }
                else
                {
                    request = site.webRequest;
                }
            }
            // An item with no site still downloads, using a fresh request and no cookie unless cc
            // is set.
            if (request == null) request = new PIWebRequest();
            if (!string.IsNullOrEmpty(Refer)) request.Refer = Refer;
            // Refer and SP change the request only when they are set on this item.
            if (SP != FW2SecurityProtocol.None) request.SecurityProtocol = SP;
            request.IsAllowAutoRedirect = true;

            Cookie cookie = cc;
            // The item's own cookie takes precedence; the site's is the fallback.
            if (cookie == null && site != null) cookie = site.cc;

            bool ok = request.Download2File(Url, filepath, cookie, 2);
            // The backup address writes to the same path and is tried only after Url fails.
            if (!ok && !string.IsNullOrEmpty(UrlBak))
            {
                ok = request.Download2File(UrlBak, filepath, cookie, 2);
            }
            if (!ok)
            {
                Status = DownloadStatus.Failed;
                return 0;
            }
            // A failed conversion still returns 1 with the original file kept.
            if (FormatConvert == "webp2jpg")
            {
                convert2jpg(filepath);
            }
            Status = DownloadStatus.COMPLETE;
            return 1;
        }

        /// <summary>
        /// Saves the file again as JPEG beside itself when the image can be read; otherwise it
        /// stays as it came.
        /// </summary>
        private void convert2jpg(string filepath)
        {
            try
            {
                string jpg = Path.changeExtName(filepath, ".jpg");
                // A file already named .jpg is left alone, so it is not saved over itself.
                if (jpg == filepath) return;
                // The image is disposed before the delete, because Image.FromFile keeps the file
                // open until then.
                using (System.Drawing.Image image = System.Drawing.Image.FromFile(filepath))
                {
                    image.Save(jpg, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                System.IO.File.Delete(filepath);
                // Filepath and ExtName now point at the jpg, so later reads find the converted
                // file.
                Filepath = jpg;
                ExtName = ".jpg";
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
            }
        }
    }
}
