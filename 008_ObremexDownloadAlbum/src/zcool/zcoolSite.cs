/*
 * Walks a zcool listing page by page. Each page's content goes to the template's script, which
 * returns basic photos, VIP videos and a next-page URL. Every file is appended to the set, and the
 * method then recurses on the next page until a fetch returns nothing.
 */
using Obremex.CommonLib.Util;
using Obremex.Download.Core;
using Obremex.Download.Engine;
using Obremex.Framework;
using Obremex.Gather;
using System.Collections.Generic;

namespace Obremex.Download.Album.zcool
{
    public class zcoolSite : pySite
    {
        //解析要下载的页面
        private void _detach_page(Set set, string content)
        {
            // Checked on every page, so stopping the gather manager ends the recursion before any
            // more parsing or fetching.
            if (!GatherManager.Instance.EnableRun) return;

            //暂停一下
            GatherManager.Instance.RunPause();

            //解析文件列表 ---基础会员的图片
            List<FileEntity> fs = CurrentTemplate.pyGet<List<FileEntity>>("basic", "photos", content);
            int i = 1;
            foreach (FileEntity item in fs)
            {
                string nid = item.Id;
                string url = item.Url;
                string name = item.Name;
                // The index comes from set.Photos.Count + 1, so numbering runs on across both
                // lists and all pages. If the set holds 3 photos, the first video becomes 4.
                set.AddPhoto(Item.createPhoto(set, nid, set.Photos.Count + 1, url, name));
                i++;
            }

            //解析文件列表 ---Vip会员的视频
            fs = CurrentTemplate.pyGet<List<FileEntity>>("vip", "videos", content);
            i = 1;
            foreach (FileEntity item in fs)
            {
                string nid = item.Id;
                string url = item.Url;
                string name = item.Name;
                set.AddPhoto(Item.createPhoto(set, nid, set.Photos.Count + 1, url, name));
                i++;
            }

            //再下一页的解析
            var url_next = CurrentTemplate.pyGet<string>("vip", "next_url", content);
            // The next-page URL comes from the script and is fetched with the site's cookie
            // container and the template's charset.
            var content_next = webRequest.getStringData(url_next, cc, CurrentTemplate.CharSet, 2, true);
            // A null or empty response is the only way the page chain ends.
            if (string.IsNullOrEmpty(content_next)) return;

            // Waits a normal-access delay before each follow-up page so requests are spaced out.
            Delay(DelayType.正常访问, -1);
            _detach_page(set, content_next);
        }
    }
}
