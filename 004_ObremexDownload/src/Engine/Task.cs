/*
 * Plain data holder for one analysis job: a configured site, the target url, a dedup checksum, a
 * tip flag and extra arguments.
 */
using Obremex.CommonLib.Util;
using Obremex.Download.Core;
using Obremex.Download.BLL;

 

namespace Obremex.Download.Engine
{
    public class Task
    {
        public Site site;  // 站点，必须先配置好
        public string url;  // 要分析的url
        public string md5;  // 数据校对，防止重复
        public bool showTip;  // Javascript脚本是否调用MessageBox提示
        public object args; // 附加参数
        public Task() 
        {
            showTip = true;  // 默认弹出对话框
        }
    }
}
