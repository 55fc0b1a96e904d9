/*
 * Lists menus of a product, either the public ones tied to right code "0" or those a user reaches
 * through roles, and fetches the first menu under a parent. queryMenu chains
 * RoleUserMap.getBelongRoleIDs into RoleRightMap.getBelongRightCodes to get the quoted code list
 * it filters on.
 */
using System.Collections.Generic;
using Obremex.Framework.Model;

namespace Obremex.Framework.BLL
{
    public class Menu : Dummy.Menu
    {
        public Menu() { }


        /// <summary>
        /// 获取匿名可访问菜单
        /// </summary>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public static List<Model.Menu> queryPublicMenu(int productID, int parentID = 0, string group = "")
        {
            DAL.Menu dal = new DAL.Menu();
            dal.filter4ProductID(productID);
            // A parentID of -1 or lower skips the parent filter, so menus at every depth are
            // returned; the default 0 is the parent value getFirstRootMenu uses.
            if (parentID > -1)
            {
                dal.filter4ParentID(parentID);
            }
            dal.filter4RightCode("0"); // 不需要权限
            dal.filter4Group(group);
            dal.filter4IsShow(true);
            dal.setOrder4Order();

            return dal.GetModels();
        }

        /// <summary>
        /// 获取菜单树
        /// </summary>
        /// <param name="productID">产品ID</param>
        /// <param name="userID">用户ID</param>
        /// <param name="parentId"></param>
        /// <param name="group">组名</param>
        /// <param name="isShowHidden">是否包含隐藏菜单</param>
        /// <returns></returns>
        public static List<Model.Menu> queryMenu(int productID, int? userID, int parentID = 0, string group = "", bool isShowHidden = true)
        {
            DAL.Menu dal = new DAL.Menu();

            // With a null userID no right-code filter is added; a user without roles yields "",
            // which is still passed to filter4RightCodes.
            if (userID != null)
            {
                string strRightCodes = RoleRightMap.getBelongRightCodes(RoleUserMap.getBelongRoleIDs(userID.Value));
                dal.filter4RightCodes(strRightCodes);
            }

            dal.filter4ProductID(productID);
            if (parentID > -1)
            {
                dal.filter4ParentID(parentID);
            }

            // The default true adds no visibility filter, so hidden menus are included.
            if (!isShowHidden)
            {
                dal.filter4IsShow(true);
            }

            dal.filter4Group(group);

            dal.setOrder4Order();

            return dal.GetModels();
        }

        public static Model.Menu getFirst(int productID, int parentID)
        {
            DAL.Menu dal = new DAL.Menu();
            dal.filter4ProductID(productID);
            dal.filter4ParentID(parentID);
            // One row in Order sequence, so GetModel returns the first child under parentID.
            dal.setTopCount(1);
            dal.setOrder4Order();
            return dal.GetModel();
        }

        public static Model.Menu getFirstRootMenu(int productID)
        {
            DAL.Menu dal = new DAL.Menu();
            dal.filter4ProductID(productID);
            dal.filter4ParentID(0);
            dal.setTopCount(1);
            dal.setOrder4Order();
            return dal.GetModel();
        }
    }
}
