/*
 * Reads a user's favourites through a new DAL.UserFav per call: one favourite by login name and
 * rule number, or the full list by login name.
 */
using System.Collections.Generic;
using System.Runtime;

namespace Obremex.Gather.BLL
{
    /// <summary>
    /// 解决DAL跨程序集对于内部方法的继承
    /// </summary>
    public class UserFav : BLL.Dummy.UserFav
    {
        public UserFav() { }
        /// <summary>
        /// Both filters are set, so the model read belongs to that login and that rule number
        /// together.
        /// </summary>
        public static Model.UserFav getModel(string loginName, string number)
        {
            DAL.UserFav dal = new DAL.UserFav();
            dal.filter4LoginName(loginName);
            dal.filter4RuleNumber(number);
            return dal.GetModel();
        }
        public static List<Model.UserFav> getModels(string loginName)
        {
            DAL.UserFav dal = new DAL.UserFav();
            dal.filter4LoginName(loginName);
            return dal.GetModels();
        }
    }
}
