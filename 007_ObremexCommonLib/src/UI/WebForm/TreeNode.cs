namespace Obremex.CommonLib.UI.WebForm
{
    /// <summary>
    /// 树节点（TreeView 的节点类型）
    /// </summary>
    public class TreeNode : System.Web.UI.WebControls.TreeNode
    {
    }
}
