/*
 * Registers a Yupoo community gallery entry whose template creates YupooCommunitySite instances
 * and opens a SettingForm for settings. Also declares YupooCommunityAlbum, a Set subclass with a
 * helper that reads an album's photo count from the HTML of its first page.
 */
using System;
using System.Windows.Forms;
using Obremex.Download.Core;
using System.Text.RegularExpressions;
using Obremex.CommonLib.Util;
using Obremex.Download.Engine;
using System.Web;
using Obremex.Gather;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obremex.Download.Album.Yupoo
{
    public class YupooCommunityTemplate : Template
    {
        public YupooCommunityTemplate()
        {
            this.Name = "又拍社区相册";
            this.Number = "WeiJu.Yupoo.Community";
            this.Domain = "http://www.yupoo.com";
            this.Remark = "支持相册集下载";

            this.UserInputText = "相册地址：";
            this.UserInputTip = "用浏览器进入用户相册，右键相册、或分类、或单个相册，然后复制该地址。";
            this.HelpUrl = "http://help.example/18.htm";
            this.SettingShowName = "设置";

            this.Type = TemplateType.Gallery; 
        }

        public override Site CreateSiteInstance()
        {
            YupooCommunitySite site = new YupooCommunitySite();
            site.CurrentTemplate = this;
            return site;
        }

        public override DialogResult CallSetting()
        {
            SettingForm f = new SettingForm();
            return f.ShowDialog();
        }
    }

    public class YupooCommunityAlbum : Set
    {
        /// <summary>
        /// 载入第一页，分析相片数目
        /// </summary>
        /// <param name="content">第一页源代码</param>
        /// <returns></returns>
        static int getPhotoCount(string content)
        {
            // The parse has two steps: the first regex takes the text inside the albumstat div,
            // and the second takes the text between an opening parenthesis and 张. Example:
            // albumstat">共 (120张)</div> gives 120, while a missing div, a missing pattern or
            // non-numeric text gives 0.
            string PhotoCountSearchKey = "(?<=class\\=\"albumstat\">)(.*?)(?=</div>)";
            Match m = Regex.Match(content, PhotoCountSearchKey, RegexOptions.Singleline);
            if (!m.Success)
            {
                return 0;
            }
            PhotoCountSearchKey = @"(?<=\()(.*?)(?=张)";
            m = Regex.Match(m.Value, PhotoCountSearchKey, RegexOptions.Singleline);
            if (!m.Success)
            {
                return 0;
            }

            int count = 0;
            Int32.TryParse(m.Value, out count);
            return count;
        }
    }
}
