using Obremex.Framework.DAL.Dummy;
using Obremex.Framework.Model;

namespace Obremex.Framework.DAL
{
    /// <summary>
    /// Menu data access on the "Content" connection. Each filter method adds one more condition.
    /// </summary>
    public class Menu : Dummy.Menu
    {
        public Menu()
        {
            loadConnectString("Content");
        }

        /// <summary>
        /// 按产品ID过滤
        /// </summary>
        /// <param name="productID"></param>
        public void filter4ProductID(int productID)
        {
            appendIntWhere4Equal("ProductID", productID);
        }

        /// <summary>
        /// 按父菜单ID过滤
        /// </summary>
        /// <param name="parentID"></param>
        public void filter4ParentID(int parentID)
        {
            appendIntWhere4Equal("ParentID", parentID);
        }

        /// <summary>
        /// 按权限编码过滤
        /// </summary>
        /// <param name="rightCode"></param>
        public void filter4RightCode(string rightCode)
        {
            appendStringWhere4Equal("RightCode", rightCode);
        }

        /// <summary>
        /// 按权限编码过滤
        /// </summary>
        /// <param name="rightCodes"></param>
        public void filter4RightCodes(string rightCodes)
        {
            // rightCodes is a delimited list that becomes a SQL IN condition, so a user's menus
            // can be fetched for all their rights at once.
            appendStringWhere4In("RightCode", rightCodes);
        }

        /// <summary>
        /// 按分组过滤
        /// </summary>
        /// <param name="group"></param>
        public void filter4Group(string group)
        {
            // Group is bracketed because it is a T-SQL reserved word.
            appendStringWhere4Equal("[Group]", group);
        }

        /// <summary>
        /// 按是否显示 IsShow 过滤查询
        /// </summary>
        /// <param name="isShow"></param>
        public void filter4IsShow(bool isShow)
        {
            // IsShow is stored as an integer flag: true maps to 1 and false maps to 0.
            appendIntWhere4Equal("IsShow", isShow ? 1 : 0);
        }

        /// <summary>
        /// Orders menus by depth first, then by their position within that depth.
        /// </summary>
        public void setOrder4Order()
        {
            setOrder("Level,[Order] ");
        }
    }
}
