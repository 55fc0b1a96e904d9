/*
 * Dictionary entry model whose constructor starts three attribute strings and Description as empty
 * strings.
 */
using System;
using System.Collections.Generic;
using Obremex.Sys.Model.Dummy;

namespace Obremex.Sys.Model
{
    /// <summary>
    /// 对象: 数据字典
    /// </summary>
    [Serializable]
    public class Dictionary : Obremex.Sys.Model.Dummy.Dictionary
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Dictionary()
            : base()
        {
            // These run after the base constructor, so they replace any values set there.
            this.Attribute1 = "";
            this.Attribute2 = "";
            this.Attribute3 = "";
            this.Description = "";
        }
    }
}
