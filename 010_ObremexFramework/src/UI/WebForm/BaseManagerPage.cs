/*
 * Base page for manager forms, reading the record id and the mode from the query string. The mode
 * comes from Action, which counts as "New" when absent, and the helpers compare it
 * case-sensitively.
 */
using System;
using System.Web;
using System.Web.UI;

namespace Obremex.Framework.UI.WebForm
{
    public class BaseManagerPage : BaseUserPage
    {
        public bool isSuccessClose = false;



        /// <summary>
        /// With no Action parameter the page is treated as new, so isNew is true by default. An
        /// unknown value such as "edit" makes isNew, isEdit and isView all false.
        /// </summary>
        protected string getAction()
        {
            var obj = this.Request.QueryString["Action"];
            if (obj != null)
            {
                return obj.ToString();
            }
            return "New";
        }

        public string getStringID()
        {
            var obj = this.Request.QueryString["Id"];
            if (obj != null)
            {
                return obj.ToString();
            }
            return "";
        }


        /// <summary>
        /// Returns -1 when Id is absent or empty. int.TryParse sets id to 0 when parsing fails, so
        /// "Id=abc" gives 0, not -1.
        /// </summary>
        public int getID()
        {
            var idString = this.getStringID();
            int id = -1;
            if (!string.IsNullOrEmpty(idString))
            {
                int.TryParse(idString,out id);
                
            }

            return id;
        }

        public bool isNew()
        {
            return getAction() == "New";
        }

        public bool isEdit()
        {
            return getAction() == "Edit";
        }

        public bool isView()
        {
            return getAction() == "View";
        }
    }
}
