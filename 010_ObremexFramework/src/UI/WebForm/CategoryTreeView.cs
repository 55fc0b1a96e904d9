/*
 * A tree control that lists the categories of one business type, built from BLL.Category during
 * OnInit. A fixed "未分类" root with value "-1" comes first. Each category is then hung under the
 * node matching its parent number, or placed at the top level when none is found. The selection
 * helpers turn the selected value back into a model, an ID or a comma-joined ID list, and Type
 * selects which categories are used in each of these steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;

using Obremex.CommonLib;

namespace Obremex.Framework.UI.WebForm
{
    [DefaultProperty("Type"),
    ToolboxData("<{0}:CategoryTreeView runat=server></{0}:CategoryTreeView>")]
    public class CategoryTreeView : CommonLib.UI.WebForm.TreeView
    {
        /// <summary>
        /// The tree is built before base.OnInit, using Type as set in markup. Changing Type later
        /// in the page life cycle does not rebuild the nodes.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            initTreeView();

            base.OnInit(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
        }

        public CommonLib.UI.WebForm.TreeNode createTreeNode(Model.Category objModel)
        {
            return new CommonLib.UI.WebForm.TreeNode
            {
                Text = objModel.Name,
                Value = objModel.Number,
                ToolTip = string.Format("ID:{0}；Number:{1}",objModel.ID,objModel.Number)
            };
        }

        public CommonLib.UI.WebForm.TreeNode createTreeNode(string text, string number,string tooltip)
        {
            return new CommonLib.UI.WebForm.TreeNode
            {
                Text = text,
                Value = number,
                ToolTip = tooltip
            };
        }


        public void initTreeView()
        {
            // Categories are added in the order this query returns them. A child that comes before
            // its parent cannot find the parent node yet, so it is added at the top level instead.
            List<Model.Category> objList = BLL.Category.query4BizCode(this.Type);

            //创建根节点
            Model.Category objModel = new Model.Category();
            // The placeholder root uses ID -1 and number "-1". isSelectUnclassified relies on that
            // value.
            objModel.ID = -1;
            objModel.Name = "未分类";
            objModel.Number = "-1";

            this.Nodes.Add(createTreeNode(objModel));

            foreach (Model.Category categoryModel in objList)
            {
                var node = createTreeNode(categoryModel);
                node.ImageUrl = "~/Images/TreeView/folder.png";

                this.ShowLines = true;

                CommonLib.UI.WebForm.TreeNode parentNode = null;

                string parentNumber = categoryModel.getParentNumber();
                // An empty parent number marks a top-level category, so no lookup is made.
                if (parentNumber.Length > 0)
                {
                    //查找父节点
                    parentNode = this.findNode(parentNumber) as CommonLib.UI.WebForm.TreeNode;
                }

                if (parentNode != null)
                {
                    parentNode.ChildNodes.Add(node);
                }
                else
                {
                    this.Nodes.Add(node);
                }

            }
        }

        /// <summary>
        /// Kept in ViewState, so it survives postbacks. It reads as an empty string when it was
        /// never set.
        /// </summary>
        [Bindable(true),
        Category("Appearance"),
        DefaultValue(""),
        Localizable(true)]
        public string Type
        {
            get
            {
                String strType = (String)ViewState["Type"];
                if (strType != null)
                {
                    return strType;
                }

                return String.Empty;
            }

            set
            {
                ViewState["Type"] = value;
            }
        }

        /// <summary>
        /// Also kept in ViewState and empty when unset. Nothing in this control reads it.
        /// </summary>
        [Bindable(true),
        Category("Appearance"),
        DefaultValue(""),
        Localizable(true)]
        public string IsManage
        {
            get
            {
                String strType = (String)ViewState["IsManage"];
                if (strType != null)
                {
                    return strType;
                }

                return String.Empty;
            }

            set
            {
                ViewState["IsManage"] = value;
            }
        }

        protected override void RenderContents(System.Web.UI.HtmlTextWriter output)
        {
            base.RenderContents(output);
        }

        /// <summary>
        /// 获取当前被选中的数据模型对象
        /// </summary>
        /// <returns></returns>
        public Model.Category getSelectedModel()
        {
            var value = this.SelectedValue;
            if (!string.IsNullOrEmpty(value))
            {
                return BLL.Category.getModel(Type,value);
            }
            return null;
        }

        /// <summary>
        /// Returns -1 when there is no selection or the lookup finds no model.
        /// </summary>
        public int getSelectedID()
        {
            var model = this.getSelectedModel();
            int ID = -1;
            if (model != null)
            {
                ID = model.ID;
            }
            return ID;
        }

        /// <summary>
        /// 返回当前是否选中未分类的项
        /// </summary>
        /// <returns></returns>
        public bool isSelectUnclassified()
        {
            return this.SelectedValue == "-1";
        }

        /// <summary>
        /// 获取Tree上选中项的所有IDs，未选中时获取非选中项的所有IDs
        /// </summary>
        /// <returns></returns>
        public string getIDs()
        {
            string IDs = "";
            var item = this.getSelectedModel();
            if (item != null)
            {
                IDs = BLL.Category.getIDsByID(item.ID);
            }
            else
            {
                //查找非选中的项
                var pNumbers = getUnSelectValues();
                foreach (var number in pNumbers)
                {
                    var IDString = BLL.Category.getIDsByTypeAndNumber(Type,number);
                    if (!string.IsNullOrEmpty(IDString))
                    {
                        IDs += IDString + ",";
                    }
                }
                if (IDs.EndsWith(","))
                {
                    IDs = IDs.Remove(IDs.Length - 1);
                }
            }

            return IDs;

        }


    }
}
