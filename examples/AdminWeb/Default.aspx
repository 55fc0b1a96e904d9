<%@ Page Language="C#" Inherits="AdminWeb.Default" %>
<%@ Register TagPrefix="fw" Namespace="Obremex.Framework.UI.WebForm" Assembly="Obremex.Framework" %>
<%@ Register TagPrefix="cl" Namespace="Obremex.CommonLib.UI.WebForm" Assembly="Obremex.CommonLib" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>分类管理</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>分类</h3>
        <fw:CategoryTreeView ID="tvCategory" runat="server" Type="Common.Group" OnSelectedNodeChanged="tvCategory_SelectedNodeChanged" />
        <h3>根分类</h3>
        <cl:TreeViewWithFolder ID="tvFolder" runat="server" />
        <h3>名称</h3>
        <cl:MultiStateText ID="mstName" runat="server" />
        <h3>列表</h3>
        <asp:GridView ID="gvCategory" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:TemplateField />
                <asp:BoundField DataField="Number" HeaderText="编号" />
                <asp:BoundField DataField="Name" HeaderText="名称" />
            </Columns>
        </asp:GridView>
    </form>
</body>
</html>
