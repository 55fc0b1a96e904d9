/*
 * Data access for categories on the "Content" connection, with tree ordering set from construction
 * on. Category Number values are dotted codes, so a prefix LIKE pattern selects a subtree or
 * everything outside it, and a no-dot pattern selects roots. Insert and Update recompute Level
 * from the entity before passing it to the base write.
 */
using Obremex.Framework.DAL.Dummy;
using Obremex.Framework.Model;
using System.Data.SqlClient;

namespace Obremex.Framework.DAL
{
    public class Category : Dummy.Category
    {
        public Category()
        {
            loadConnectString("Content");
            order4Tree();
        }

        /// <summary>
        /// 插入分类
        /// </summary>
        public new bool Insert(Model.Category entity)
        {
            // These methods hide the base ones rather than override them, so Level is recomputed
            // only when the call goes through a DAL.Category reference.
            entity.Level = entity.getLevel();
            return base.Insert(entity);
        }

        /// <summary>
        /// 更新分类
        /// </summary>
        public new bool Update(Model.Category entity)
        {
            entity.Level = entity.getLevel();
            return base.Update(entity);
        }

        /// <summary>
        /// 按BizCode过滤
        /// </summary>
        public void filter4BizCode(string bizCode)
        {
            appendStringWhere4Equal("BizCode", bizCode);
        }

        /// <summary>
        /// 按分类编码过滤
        /// </summary>
        public void filter4Number(string number)
        {
            // Quotes are doubled before the value fills the '{0}.%' pattern. For "01" the pattern
            // is '01.%', which matches "01.02" but not "01" itself.
            appendStringWhere("Number", "", "Like", "'{0}.%'", number?.Replace("'", "''"));
        }

        /// <summary>
        /// 按非指定编码过滤
        /// </summary>
        public void filter4NotNumber(string number)
        {
            appendStringWhere("Number", "", "Not Like", "'{0}.%'", number?.Replace("'", "''"));
        }

        /// <summary>
        /// 按层级过滤
        /// </summary>
        public void filter4Level(int level)
        {
            appendIntWhere4Equal("Level", level);
        }

        /// <summary>
        /// 按分类编码过滤
        /// </summary>
        public void filter4Root()
        {
            // Keeps rows whose Number has no dot, such as "03" but not "03.01".
            appendStringWhere("Number", "", "Not Like", "'{0}'", "%.%");
        }

        /// <summary>
        /// 设置排序方式
        /// </summary>
        public void setOrder(CategoryOrderType order = CategoryOrderType.Tree)
        {
            if (order == CategoryOrderType.Tree)
            {
                order4Tree();
                return;
            }

            order4List();
        }

        /// <summary>
        /// 树形结构
        /// </summary>
        public void order4Tree()
        {
            // Sorting by the dotted Number string puts children right after their parent: "01",
            // "01.01", "01.02", "02".
            base.setOrder("BizCode,Number,[Order]");
        }

        /// <summary>
        /// 按列表
        /// </summary>
        public void order4List()
        {
            base.setOrder("BizCode,Level,[Order]");
        }
    }
}
