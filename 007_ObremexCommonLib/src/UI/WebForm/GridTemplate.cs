/*
 * Fills GridView template cells: each instance is built with a header text and a row type, and
 * InstantiateIn adds a Literal showing that text for a header cell or an unchecked CheckBox for a
 * data cell.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obremex.CommonLib.UI.WebForm
{
    /// <summary>
    /// 往Gridview中插入checkbox控件的模板
    /// </summary>
    public class GridTemplate : ITemplate
    {
        #region Private Member Variables
        private string strColumnName;
        private DataControlRowType dcrtColumnType;
        private string id = "";
        #endregion
        #region Public Constructor
        public GridTemplate(string strColumnName, DataControlRowType dcrtColumnType)
        {
            this.strColumnName = strColumnName;
            this.dcrtColumnType = dcrtColumnType;
        }
        #endregion
        #region Method of ITemplate
        public void InstantiateIn(Control ctlContainer)
        {
            // Row types other than Header and DataRow, such as Footer, leave the container empty.
            switch (dcrtColumnType)
            {
                case DataControlRowType.Header:
                    Literal litHeader = new Literal();
                    litHeader.Text = strColumnName;
                    ctlContainer.Controls.Add(litHeader);
                    break;
                case DataControlRowType.DataRow:
                    CheckBox ckbox = new CheckBox();
                    // With id still at its empty default, every checkbox gets the ID "CheckBox".
                    ckbox.ID = "CheckBox" + id;
                    ckbox.Checked = false;
                    ctlContainer.Controls.Add(ckbox);
                    break;
            }
        }
        #endregion
    }
}
