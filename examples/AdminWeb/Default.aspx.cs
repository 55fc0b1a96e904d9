using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Obremex.CommonLib.UI.WebForm;
using Obremex.Framework.UI.WebForm;
using Model = Obremex.Framework.Model;
using BLL = Obremex.Framework.BLL;

namespace AdminWeb
{
    /// <summary>
    /// 分类管理页：Default.aspx?Action=New|Edit|View&amp;Id=分类ID
    /// </summary>
    public class Default : BaseManagerPage
    {
        protected CategoryTreeView tvCategory;
        protected TreeViewWithFolder tvFolder;
        protected MultiStateText mstName;
        protected GridView gvCategory;

        protected void Page_Init(object sender, EventArgs e)
        {
            // 勾选列：模板不存入视图状态，每次请求都要给上
            TemplateField column = (TemplateField)gvCategory.Columns[0];
            column.HeaderTemplate = new GridTemplate("选择", DataControlRowType.Header);
            column.ItemTemplate = new GridTemplate("选择", DataControlRowType.DataRow);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // 查看时显示文本，新建、编辑时显示输入框
            mstName.CurrentState = isView() ? MultiStateText.State.Show : MultiStateText.State.Edit;
            if (IsPostBack)
            {
                return;
            }

            if (!isNew())
            {
                Model.Category model = BLL.Category.GetModel(getID());
                if (model != null)
                {
                    mstName.Text = model.Name;
                }
            }

            foreach (Model.Category item in BLL.Category.query4RootModels(tvCategory.Type))
            {
                tvFolder.Nodes.Add(tvCategory.createTreeNode(item));
            }

            gvCategory.DataSource = BLL.Category.query4BizCode(tvCategory.Type);
            gvCategory.DataBind();
        }

        /// <summary>
        /// 选中分类后列表只列出它及其下级；未分类下没有分类
        /// </summary>
        protected void tvCategory_SelectedNodeChanged(object sender, EventArgs e)
        {
            List<int> ids = new List<int>();
            if (!tvCategory.isSelectUnclassified())
            {
                foreach (string id in tvCategory.getIDs().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    ids.Add(int.Parse(id));
                }
            }
            gvCategory.DataSource = ids.Count > 0 ? BLL.Category.getModels4Ids(ids) : new List<Model.Category>();
            gvCategory.DataBind();
        }
    }
}
