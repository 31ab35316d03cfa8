<%@ Page Language="C#" Inherits="Welririx.Resources.ManufacturerPopup" %>
<html><head><title>Pick a manufacturer</title></head><body><form runat="server">
<w:SearchGridLayout ID="SearchGridLayout1" runat="server">
Code: <w:EditBox ID="EBCode" runat="server" Bind="Manufacturer.Code" Method="OnCodeChanged" />
<w:CheckBox ID="ckEffectiveOnly" runat="server" Text="Effective only" Checked="true" />
<w:Grid ID="gdSearch" runat="server">
<w:GridColumn ID="gridColumn1" runat="server" Bind="Manufacturer.ManufacturerKey" HeaderText="Key" />
<w:GridColumn ID="gridColumn2" runat="server" Bind="Manufacturer.Code" HeaderText="Code" />
<w:GridColumn ID="gridColumn3" runat="server" Bind="Manufacturer.EffectiveDate" HeaderText="Effective" />
<w:GridColumn ID="gridColumn4" runat="server" Bind="Manufacturer.ExpireDate" HeaderText="Expires" />
</w:Grid>
</w:SearchGridLayout>
<w:NavigationBar ID="Navigationbar1" runat="server">
<w:TextButton ID="tbSearch" runat="server" Text="Search" Method="PerformSearch" />
<w:TextButton ID="tbClear" runat="server" Text="Clear" Method="ClearForm" />
<w:TextButton ID="tbSelect" runat="server" Text="Select" Method="OnSelectManufacturer" />
</w:NavigationBar>
</form></body></html>
