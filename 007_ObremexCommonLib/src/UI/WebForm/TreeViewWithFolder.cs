/*
 * A TreeView that draws lines and uses a folder icon for its nodes. It expands one level by
 * default, and these settings are applied when the control initialises.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;

namespace Obremex.CommonLib.UI.WebForm
{
    [ToolboxData("<{0}:TreeView runat=server></{0}:TreeView>")]
    [ToolboxBitmap(typeof(TreeView), "TreeView.bmp")]
    [ParseChildren(true)]
    public class TreeViewWithFolder: TreeView 
    {
        /// <summary>
        /// 文件夹图标地址
        /// </summary>
        public string Image_url = "~/Images/TreeView/folder.png";
        
        public TreeViewWithFolder()
        {
            Init += new EventHandler(TreeViewWithFolder_Init);
        }

        void TreeViewWithFolder_Init(object sender, EventArgs e)
        {
            ShowLines = true;
            // With a depth of 1, top-level nodes start expanded and show their children, while
            // deeper levels stay collapsed.
            ExpandDepth = 1;
            NodeStyle.ImageUrl = Image_url;
        }
    }
}
