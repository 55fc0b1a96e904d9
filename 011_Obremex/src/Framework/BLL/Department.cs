/*
 * Department lookups that call the Category helpers with the department business code fixed, so
 * departments are category rows of that code and share its dot-separated numbering.
 */
using System.Collections.Generic;
using BizCode = Obremex.Framework.Model.Const.BizCode;

namespace Obremex.Framework.BLL
{
    public class Department : Dummy.Department
    {
        public Department() { }


        /// <summary>
        /// 获取部门
        /// </summary>
        /// <returns></returns>
        public static List<Model.Category> GetDepartments()
        {
            // Goes through query4BizCode, whose default order is None, so no level ordering is
            // requested here.
            return Category.query4BizCode(BizCode.Category.Department);
        }


        /// <summary>
        /// 获取根部门
        /// </summary>
        /// <returns></returns>
        public static List<Model.Category> GetRootDepartments()
        {
            return Category.query4RootModels(BizCode.Category.Department);
        }


        /// <summary>
        /// 获取部门
        /// </summary>
        /// <param name="Number"></param>
        /// <param name="Level"></param>
        /// <returns></returns>
        public static List<Model.Category> GetDepartments(string Number, int Level)
        {
            // A Level of zero or less and an empty Number add no filter in Category.getModels, so
            // GetDepartments("", 0) returns every department ordered by level.
            return Category.getModels(
                    BizCode.Category.Department,
                    Number: Number,
                    Level: Level,
                    order: Model.CategoryOrderType.OrderByLevelASC);
        }


        /// <summary>
        /// 判断部门是否有下级
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public static bool hasChild(string Number)
        {
            return Category.hasChild(BizCode.Category.Department, Number);
        }
    }
}
