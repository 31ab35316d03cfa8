<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Search</title></head><body><form runat="server">
<asp:PlaceHolder ID="phView" runat="server" />
<w:NavigationBar ID="SearchBar" runat="server">
<w:TextButton ID="tbSearch" runat="server" Text="Search" Method="PerformSearch" />
<w:TextButton ID="tbClear" runat="server" Text="Clear" Method="ClearForm" />
</w:NavigationBar>
</form></body></html>
