/*
 * Plain data classes holding one row of the FrameworkModuleScript or OEMProduct tables. Each has
 * one auto-property per column, besides the ID inherited from ModelObject. The DAL fills them
 * column by column in DR2Model and turns them back into SqlParameters and DataRows. A new property
 * therefore also needs a line in those mappings and in the Insert and Update text. Constructors
 * give every string property an empty value, so a model that is never touched still yields
 * non-null string parameters.
 */
using System;

using System.Data.SqlClient;

using Obremex.CommonLib.Architecture;
using Obremex.CommonLib.Utility;

using Obremex.Framework.Model;
using Obremex.Framework.DAL;
using Obremex.Framework.BLL;

namespace Obremex.Framework.Model
{
    namespace Dummy
    {
        /// <summary>
        /// Model：ModuleScript
        /// </summary>
        [Serializable]
        public class ModuleScript : ModelObject
        {
            /// <summary>
            /// 初始化所有属性成员默认值
            /// 数据库为 NOT NULL 类型的也需要在构造函数中初始化
            /// </summary>
            public ModuleScript()
            {
				// Strings start as "" because a null string would reach SqlParameter with a null
				// Value, which SqlClient sends as a missing parameter instead of NULL.
				// IsLocalStore and Order keep their int default of 0.
				CategoryNumber = "";
				Caption  = "";
				ScriptLanguage = "";
				ModuleKey = "";
				Version = "";
				MinAppVersion = "";
				SourceCode = "";
            }

            /// <summary>
            /// 所属目录编号
            /// </summary>
            public string CategoryNumber
            {
                set;
                get;
            }

            /// <summary>
            /// 组件描述
            /// </summary>
            public string Caption
            {
                set;
                get;
            }

            public string ScriptLanguage
            {
                set;
                get;
            }

            /// <summary>
            /// 组件编号
            /// </summary>
            public string ModuleKey
            {
                set;
                get;
            }

            public string Version
            {
                set;
                get;
            }

            public string MinAppVersion
            {
                set;
                get;
            }

            /// <summary>
            /// IsLocalStore is an int rather than a bool. It is read with getData&lt;int&gt; and
            /// written back unchanged.
            /// </summary>
            public int IsLocalStore
            {
                set;
                get;
            }

            public string SourceCode
            {
                set;
                get;
            }

            /// <summary>
            /// 显示排序
            /// </summary>
            public int Order
            {
                set;
                get;
            }
            
        }

        /// <summary>
        /// Model：OEMProduct
        /// </summary>
        [Serializable]
        public class OEMProduct : ModelObject
        {
            /// <summary>
            /// 初始化所有属性成员默认值
            /// 数据库为 NOT NULL 类型的也需要在构造函数中初始化
            /// </summary>
            public OEMProduct()
            {
				ProductName  = "";
				ProductNumber = "";
				SerialNumber = "";
				UrlWebSite = "";
				UrlBuy = "";
                // DateTime.MinValue equals default(DateTime), so this line only makes the unset
                // value explicit. UserId, an int, stays 0.
                ExpiredDate = DateTime.MinValue;
				Custom1 = "";
				Custom2 = "";
				Custom3 = "";
				SettingPattern = "";
				Remark = "";
            }

            /// <summary>
            /// 产品名
            /// </summary>
            public string ProductName
            {
                set;
                get;
            }

            /// <summary>
            /// 产品类型编码
            /// </summary>
            public string ProductNumber
            {
                set;
                get;
            }

            /// <summary>
            /// 授权序列号
            /// </summary>
            public string SerialNumber
            {
                set;
                get;
            }

            public string UrlWebSite
            {
                set;
                get;
            }

            public string UrlBuy
            {
                set;
                get;
            }
            
            /// <summary>
            /// 用户ID
            /// </summary>
            public int UserId
            {
                set;
                get;
            }

            /// <summary>
            /// 过期时间
            /// </summary>
            public DateTime ExpiredDate
            {
                set;
                get;
            }

            /// <summary>
            /// Custom1 to Custom3 are free string columns with no meaning assigned in this code.
            /// They are mapped like every other string.
            /// </summary>
            public string Custom1
            {
                set;
                get;
            }

            public string Custom2
            {
                set;
                get;
            }

            public string Custom3
            {
                set;
                get;
            }

            /// <summary>
            /// 配置方式
            /// </summary>
            public string SettingPattern
            {
                set;
                get;
            }

            public string Remark
            {
                set;
                get;
            }
            
        }

    }
}
