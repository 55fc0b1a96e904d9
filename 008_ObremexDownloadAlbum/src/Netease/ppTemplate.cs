/*
 * Defines a Netease album template. The constructor sets its name, number, charset, domain and
 * input prompt, and CreateSiteInstance returns a new ppSite on each call.
 */
using System;


namespace Obremex.Download.Album.Netease
{
    public class ppTemplate : Core.Template
    {
        public ppTemplate()
        {
            Name = "网易摄影专辑";
            Number = "Netease.pp";
            Remark = "专辑批量下载";
            Domain = @"http://v.yupoo.com";

            CharSet = "gbk";
            UserInputText = "用户首页：";
            Type = Core.TemplateType.专辑;

        }


        /// <summary>
        /// 工厂：根据内容模板生产码站点实例；
        /// 每次执行生产的实例是独立的运行环境；
        /// </summary>
        /// <returns></returns>
        public override Core.Site CreateSiteInstance()
        {
            var instance = new ppSite();
            // Links the new site back to the template that produced it.
            instance.CurrentTemplate = this;

            return instance;
        }

    }
}
