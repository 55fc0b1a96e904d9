/*
 * Static helpers over category rows that each build a new DAL.Category query, add filters and
 * ordering, and run it, so no filter state carries between calls. Categories are arranged by a
 * dot-separated Number such as "01.02" under "01", and getMaxLevel and getFirstParent work on that
 * text directly. getIDsByID and getIDsByTypeAndNumber flatten a subtree into a comma-separated ID
 * string. The single-row lookups return an empty string or null when nothing matches.
 */
using System;
using System.Collections.Generic;
using Obremex.Framework.DAL;
using Obremex.Framework.DAL.Dummy;
using Obremex.Framework.Model;
using Obremex.CommonLib.FuncLib;
using Obremex.CommonLib.Architecture;

namespace Obremex.Framework.BLL
{
    public class Category : Dummy.Category
    {
        public Category() { }




        #region ########## 静态方法 ##########
        /// <summary>
        /// 根据BizCode获取元素集
        /// </summary>
        /// <param name="bizCode"></param>
        /// <returns></returns>
        public static List<Model.Category> query4BizCode(string bizCode, CategoryOrderType order = CategoryOrderType.None)
        {
            // Unlike getModels, the default order here is CategoryOrderType.None, and bizCode is
            // filtered even when it is empty.
            DAL.Category dal = new DAL.Category();
            dal.filter4BizCode(bizCode);
            dal.setOrder(order);
            return dal.GetModels();

        }


        /// <summary>
        /// 获取带层级的后代ID,逗号分隔
        /// </summary>
        /// <param name="BizCode">业务类型</param>
        /// <param name="Number">分类编码</param>
        /// <returns></returns>
        public static string getIDsByTypeAndNumber(string BizCode, string Number)
        {
            // 1. 获取带层级的Descendants
            List<Model.Category> descendants = getModels(BizCode, Number, 
                Level: -1, 
                order: CategoryOrderType.OrderByLevelASC);

            // 2. 返回字符串
            string s = "";
            // Level -1 makes getModels skip the level filter, and rows arrive ordered by level
            // ascending, so the IDs are listed shallowest first.
            foreach(Model.Category item in descendants)
            {
                s += item.ID.ToString();
                s += ",";
            }
            // Every ID is followed by a comma, so the last one is cut: IDs 5, 8 and 9 give
            // "5,8,9," and then "5,8,9"; with no rows the empty string is returned unchanged.
            if(s.Length > 0)
            {
                s = s.Substring(0, s.Length-1);
            }
            return s;
        } 

        /// <summary>
        /// 获取某个分类的直接下级
        /// </summary>
        /// <param name="BizCode">分类属性</param>
        /// <param name="Number">分类编码</param>
        /// <returns></returns>
        public static List<Model.Category> getChildren(string BizCode, string Number)
        {
            // Both filters take the same Number; the exclusion pattern is Number followed by ".%",
            // so for "01" it is "01.%".
            DAL.Category dal = new DAL.Category();
            dal.filter4BizCode(BizCode);
            dal.filter4Number(Number);
            dal.filter4NotNumber(Number+".%");
            return dal.GetModels();
        }

        /// <summary>
        /// 获取元素集
        /// </summary>
        /// <param name="BizCode"></param>
        /// <param name="Number"></param>
        /// <param name="Level"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public static List<Model.Category> getModels(string BizCode, string Number = "",  int Level = (-1), CategoryOrderType order = CategoryOrderType.OrderByLevelASC)
        {
            // Each filter is optional: a null or empty BizCode or Number, or a Level of zero or
            // below, adds no condition, so with all defaults only the level-ascending order is
            // applied.
            DAL.Category dal = new DAL.Category();
            if(!string.IsNullOrEmpty(BizCode))
            {
                dal.filter4BizCode(BizCode);
            }
            if (!string.IsNullOrEmpty(Number))
            {
                dal.filter4Number(Number);
            }
            if (Level > 0)
            {
                dal.filter4Level(Level);
            }
            dal.setOrder(order);

            return dal.GetModels();
        }


        public static List<Model.Category> getModels4Ids(List<int> ids)
        {
            DAL.Category dal = new DAL.Category();

            // IDs are joined with commas and the trailing comma dropped, so [3, 7] becomes "3,7";
            // an empty list leaves strIds empty, and that empty string is still passed to
            // filter4IDs.
            string strIds = "";
            foreach(int item in ids)
            {
                strIds += item.ToString() + ",";
            }

            if(!string.IsNullOrEmpty(strIds))
            {
                strIds = strIds.Substring(0, strIds.Length - 1);
            }

            dal.filter4IDs(strIds);

            return dal.GetModels();
        }

        /// <summary>
        /// 根据业务类型和编码获取数据表
        /// </summary>
        /// <param name="BizCode"></param>
        /// <param name="Number"></param>
        /// <returns></returns>
        public static System.Data.DataTable getDT(string BizCode, string Number)
        {
            // Same filters as getModels with both values set, but no order is set and the rows
            // come back as a DataTable.
            DAL.Category dal = new DAL.Category();
            dal.filter4BizCode(BizCode);
            dal.filter4Number(Number);
            return dal.GetDT();
        }

        /// <summary>
        /// 获取等级最大值
        /// </summary>
        /// <param name="listCategory"></param>
        /// <returns></returns>
        public static int getMaxLevel(List<Model.Category> listCategory)
        {
            // Depth is counted from the Number text, not from the Level field that filterByLevel
            // uses: one plus the number of dots, so "01.02.03" gives 3; an empty list leaves the
            // result at 1.
            int maxLevel = 1;
            foreach (var item in listCategory)
            {
                int levelTemp = 1;
                string numberTemp = item.Number;

                for (int i = 0; i < numberTemp.Length; i++)
                {
                    if (numberTemp[i] == '.')
                    {
                        levelTemp++;
                    }
                }

                if (levelTemp > maxLevel)
                {
                    maxLevel = levelTemp;
                }
            }
            return maxLevel;
        }

        /// <summary>
        /// 筛选指定级别元素
        /// </summary>
        /// <param name="listCategory"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static List<Model.Category> filterByLevel(List<Model.Category> listCategory, int level)
        {
            // Keeps items whose Level equals level exactly, in input order; no match gives an
            // empty list, not null.
            List<Model.Category> newList = new List<Model.Category>();
            foreach(Model.Category item in listCategory)
            {
                if(item.Level == level)
                {
                    newList.Add(item);
                }
            }
            return newList;
        }


        /// <summary>
        /// 获取根类
        /// </summary>
        /// <param name="BizCode">业务类型</param>
        /// <returns></returns>
        public static List<Model.Category> query4RootModels(string BizCode)
        {
            DAL.Category dal = new DAL.Category();
            dal.filter4BizCode(BizCode);
            dal.filter4Root();
            dal.order4List();
            return dal.GetModels();
        }

        /// <summary>
        /// 根据ID获取,格式:[当前ID],[本级分类及其下级的所有ID]
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static string getIDsByID(int id)
        {
            // The row is read by ID only to learn its BizCode and Number; if it is missing the
            // result is just the ID, e.g. "12", and if the subtree string is "15,16" the result is
            // "12,15,16".
            DAL.Category dal = new DAL.Category();
            dal.filter4ID(id);
            Model.Category model = DAL.Dummy.Category.DR2Model(dal.GetDR());
            string strChildansID = "";
            if (model != null)
            {
                strChildansID = getIDsByTypeAndNumber(model.BizCode, model.Number);
            }
            return id.ToString() 
                    + (strChildansID.Length > 0? ("," + strChildansID) :  "");
        }

        /// <summary>
        /// 根据业务类型和编码获取分类
        /// </summary>
        /// <param name="BizCode"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        public static Model.Category getModel(string BizCode, string number)
        {
            // Both values go inside the "'{0}'" format, so quoteLiteral doubles each single quote
            // first: A'B becomes 'A''B' and stays one literal.
            DAL.Category dal = new DAL.Category();
            dal.appendStringWhere("BizCode", "", "", "'{0}'", quoteLiteral(BizCode));
            dal.appendStringWhere("Number", "", "", "'{0}'", quoteLiteral(number));
            return DAL.Dummy.Category.DR2Model(dal.GetDR());
        }

        private static string quoteLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        /// <param name="bizCode">业务类型</param>
        /// <param name="number">分类编码</param>
        /// <returns></returns>
        public static bool hasRecord(string bizCode, string number)
        {
            // Number is compared through appendStringWhere4Equal instead of filter4Number.
            DAL.Category dal = new DAL.Category();
            dal.filter4BizCode(bizCode);
            dal.appendStringWhere4Equal("Number", number);

            return dal.HasRecord();
        }

        /// <summary>
        /// 获取value
        /// </summary>
        /// <param name="BizCode">分类属性(必填)</param>
        /// <param name="number">编码(必填)</param>
        /// <returns>如没有找到相应项目则返回空字符串</returns>
        public static string getValue(string BizCode, string number)
        {
            // The text returned is the Description, not the Name; a missing row gives "" rather
            // than null.
            Model.Category dr = getModel(BizCode, number);
            if (dr == null)
            {
                return "";
            }
            else
            {
                return dr.Description;
            }
        }

        /// <summary>
        /// 获取第一上级分类
        /// </summary>
        /// <param name="BizCode"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        public static Model.Category getFirstParent(string BizCode, string number)
        {

            if(string.IsNullOrEmpty(number))
            {
                return null;
            }

            string ParentNumber = "";

            // The parent code is the text before the last dot: "01.02.03" gives "01.02", which
            // getModel then fetches; "01", or a code whose only dot is at position 0, has no
            // parent and returns null.
            ParentNumber = number.LastIndexOf('.') > 0 ? number.Substring(0, number.LastIndexOf('.')) : "";

            if(string.IsNullOrEmpty(ParentNumber))
            {
                return null;
            }

            return getModel(BizCode, ParentNumber);
        }

        /// <summary>
        /// 获取名称,如果无对应记录则返回空字符串
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string getName(int id)
        {
            DAL.Category dal = new DAL.Category();
            dal.filter4ID(id);
            Model.Category categoryModel = dal.GetModel();
            if(categoryModel == null)
            {
                return "";
            }
            else
            {
                return categoryModel.Name;
            }
        }

        /// <summary>
        /// 是否含有下级
        /// </summary>
        /// <param name="bizCode"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        public static bool hasChild(string bizCode, string number)
        {
            // filter4Number matches the descendants of number only; hasRecord matches number itself.
            DAL.Category dal = new DAL.Category();
            dal.filter4BizCode(bizCode);
            dal.filter4Number(number);
            return dal.HasRecord();
        }
        #endregion
    }
}
