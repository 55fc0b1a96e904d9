using System.Collections.Generic;
using System.Web.UI;

namespace Obremex.CommonLib.UI.WebForm
{
    /// <summary>
    /// 树控件：按节点值查找节点，列出未选中节点的值
    /// </summary>
    [ToolboxData("<{0}:TreeView runat=server></{0}:TreeView>")]
    public class TreeView : System.Web.UI.WebControls.TreeView
    {
        /// <summary>
        /// 回发时由视图状态重建的节点也是本库的 TreeNode
        /// </summary>
        protected override System.Web.UI.WebControls.TreeNode CreateNode()
        {
            // Without this override, nodes rebuilt from view state on postback would be the base
            // TreeNode type.
            return new TreeNode();
        }

        /// <summary>
        /// 按 Value 在整棵树中查找节点，找不到为 null
        /// </summary>
        public System.Web.UI.WebControls.TreeNode findNode(string value)
        {
            return findNode(this.Nodes, value);
        }

        private System.Web.UI.WebControls.TreeNode findNode(System.Web.UI.WebControls.TreeNodeCollection nodes, string value)
        {
            // Depth first, parent before its children; when values repeat, the first node in that
            // order is returned.
            foreach (System.Web.UI.WebControls.TreeNode node in nodes)
            {
                if (node.Value == value)
                {
                    return node;
                }
                System.Web.UI.WebControls.TreeNode child = findNode(node.ChildNodes, value);
                if (child != null)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// 除选中节点外所有节点的 Value
        /// </summary>
        public IEnumerable<string> getUnSelectValues()
        {
            List<string> values = new List<string>();
            addUnSelectValues(this.Nodes, values);
            return values;
        }

        private void addUnSelectValues(System.Web.UI.WebControls.TreeNodeCollection nodes, List<string> values)
        {
            foreach (System.Web.UI.WebControls.TreeNode node in nodes)
            {
                // Children of the selected node are still visited and listed; only the selected
                // node itself is left out. With nothing selected, every value is listed.
                if (node != this.SelectedNode)
                {
                    values.Add(node.Value);
                }
                addUnSelectValues(node.ChildNodes, values);
            }
        }
    }
}
