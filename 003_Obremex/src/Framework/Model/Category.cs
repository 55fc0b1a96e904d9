using System;
using System.Collections.Generic;
using Obremex.Framework.Model.Dummy;

namespace Obremex.Framework.Model
{
    /// <summary>
    /// 数据模型：分类信息
    /// </summary>
    public enum CategoryOrderType { 
        /// <summary>
        /// 按树排序
        /// </summary>
        Tree,
         /// <summary>
        /// 按列表
        /// </summary>
        List,
        /// <summary>
        /// 不指定（按列表）
        /// </summary>
        None,
        /// <summary>
        /// 按级别升序（按列表）
        /// </summary>
        OrderByLevelASC }
    /// <summary>
    /// 数据模型：分类信息
    /// </summary>
    [Serializable]
    public class Category : Obremex.Framework.Model.Dummy.Category
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Category()
            : base()
        {
        }

        /// <summary>
        /// 得到父NUmber
        /// </summary>
        public string getParentNumber()
        {
            // The parent number is everything before the last dot, e.g. "01.02.03" gives "01.02".
            int i = this.Number.LastIndexOf('.');
            if (i == -1)
            {
                // A number with no dot is a top-level node and has no parent, so this returns an
                // empty string.
                return "";
            }
            else
            {
                return this.Number.Substring(0, i);
            }
        }

        /// <summary>
        /// 得到本节点的级别
        /// </summary>
        /// <returns></returns>
        public int getLevel()
        {
            return getLevel(this.Number);
        }

        /// <summary>
        /// 得到本节点的级别
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public static int getLevel(string Number)
        {
            // The level is one more than the count of dots, so "01" is level 1 and "01.02.03" is
            // level 3.
            int n = 1;
            // A null Number throws here; an empty string gives level 1.
            foreach (char s in Number)
            {
                if (s == '.')
                {
                    n++;
                }
            }
            return n;
        }
    }
}
