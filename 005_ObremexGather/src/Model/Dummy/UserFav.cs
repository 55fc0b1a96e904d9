/*
 * Serializable property bag for a user favourite, keyed by LoginName with a BizCode and three
 * generic data slots; the constructor sets all five strings to empty.
 */
using Obremex.CommonLib.Architecture;
using System;

namespace Obremex.Gather.Model.Dummy
{
    [Serializable]
    public class UserFav : ModelObject
    {
        public UserFav() {
            LoginName = "";
            BizCode = "";
            Data1 = "";
            Data2 = "";
            Data3 = "";
        }
        public string LoginName { get; set; }//登录名
        public string BizCode { get; set; }//业务类型，使用和System.UserActivity的字段保持一致的额业务类型
        public string Data1 { get; set; }//数据
        public string Data2 { get; set; }//数据
        public string Data3 { get; set; }//数据

    }
}
