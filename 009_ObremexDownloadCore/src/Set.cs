using System.Collections.Generic;
using Obremex.CommonLib.App;

namespace Obremex.Download.Core
{
    /// <summary>
    /// 图集（相册、宝贝、文章……）：一组要下载到同一个文件夹的文件
    /// </summary>
    public class Set
    {
        public Set()
        {
            Id = "";
            Name = "";
            Url = "";
            Category = "";
            PreviewUrl = "";
            Description = "";
            Type = "";
            Cache = "";
            // A count of -1 means the count is unknown. HasRight starts true, so AuthAlbum passes
            // unless a site clears it.
            PhotoCount = -1;
            HasRight = true;
            AuthMode = AuthMode.None;
            Status = SetStatus.Waiting;
            Photos = new List<Item>();
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public int Index { get; set; }
        public string Category { get; set; }
        public string PreviewUrl { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// 预先取得的页面内容，有则不再请求 Url
        /// </summary>
        public string Cache { get; set; }

        /// <summary>
        /// -1 = 数量未知
        /// </summary>
        public int PhotoCount { get; set; }

        /// <summary>
        /// 本地文件夹中已有的文件数（GenerateLocalAlbumFolderPhotoCount 统计）
        /// </summary>
        public int LocalPhotoCount { get; set; }

        public bool HasRight { get; set; }
        public AuthMode AuthMode { get; set; }
        public SetStatus Status { get; set; }

        /// <summary>
        /// 所属站点；文件经 Parent.Parent 用站点的 webRequest 和 cc 下载
        /// </summary>
        public Site Parent { get; set; }

        public List<Item> Photos { get; set; }

        /// <summary>
        /// 图集的文件夹名（GenerateName 生成）
        /// </summary>
        public string FolderName { get; set; }

        /// <summary>
        /// 图集的本地文件夹：站点的下载目录，站点名称（有则作为一级目录），图集文件夹名
        /// </summary>
        public string Folder
        {
            get
            {
                // GetSaveFolder has already trimmed trailing slashes, so no doubled separator
                // appears.
                string root = Parent != null ? Parent.GetSaveFolder() : Site.DefaultSaveFolder();
                string folder = root;
                if (Parent != null && !string.IsNullOrEmpty(Parent.Name))
                {
                    folder += "\\" + Site.CheckName(Parent.Name);
                }
                // The fallback order is FolderName, Name, Id, Index. Example: root
                // "C:\App\Download", site "Shop", and empty names with Index 3 give
                // "C:\App\Download\Shop\3".
                string name = FolderName;
                if (string.IsNullOrEmpty(name)) name = Site.CheckName(Name);
                if (string.IsNullOrEmpty(name)) name = Site.CheckName(Id);
                if (string.IsNullOrEmpty(name)) name = Index.ToString();
                return folder + "\\" + name;
            }
        }

        /// <summary>
        /// The file joins the set: its Parent becomes this set.
        /// </summary>
        public void AddPhoto(Item item)
        {
            // A null item is ignored; a duplicate item is added again.
            if (item == null) return;
            item.Parent = this;
            Photos.Add(item);
        }

        /// <summary>
        /// 生成图集名称（也是文件夹名）；空名称时保留原有名称
        /// </summary>
        public void GenerateName(string name)
        {
            string checkedName = Site.CheckName(name);
            // A name that cleans down to "" keeps the old Name and FolderName.
            if (string.IsNullOrEmpty(checkedName)) return;
            Name = checkedName;
            FolderName = checkedName;
        }

        /// <summary>
        /// Binds the set to its site and, when isCount is true, counts the files already in its local
        /// folder into LocalPhotoCount.
        /// </summary>
        public void GenerateLocalAlbumFolderPhotoCount(Site site, bool isCount = true)
        {
            // Parent is set first because Folder depends on the site's save folder and name.
            Parent = site;
            GenerateName(Name);
            // The count is reset even when isCount is false.
            LocalPhotoCount = 0;
            if (!isCount) return;
            string folder = Folder;
            if (System.IO.Directory.Exists(folder))
            {
                // Files in group subfolders are counted too.
                LocalPhotoCount = System.IO.Directory.GetFiles(folder, "*", System.IO.SearchOption.AllDirectories).Length;
            }
        }
    }
}
