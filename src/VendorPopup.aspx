<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Pick a vendor</title></head><body><form runat="server">
<w:SearchGridLayout ID="SearchGridLayout1" runat="server">
Code: <w:EditBox ID="EBCode" runat="server" Bind="Vendor.Code" />
<w:Grid ID="gdSearch" runat="server">
<w:GridColumn ID="gcCode" runat="server" Bind="Vendor.Code" HeaderText="Code" />
<w:GridColumn ID="gcName" runat="server" Bind="Vendor.Name" HeaderText="Name" />
</w:Grid>
</w:SearchGridLayout>
<w:NavigationBar ID="Navigationbar1" runat="server">
<w:TextButton ID="tbSearch" runat="server" Text="Search" Method="PerformSearch" />
<w:TextButton ID="tbClear" runat="server" Text="Clear" Method="ClearForm" />
<w:TextButton ID="tbSelect" runat="server" Text="Select" Method="OnSelectVendor" />
</w:NavigationBar>
</form></body></html>
