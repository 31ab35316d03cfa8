<%@ Control Language="C#" Inherits="Welririx.Resources.ManufacturerLookUp" %>
<w:SearchGridLayout ID="SearchGridLayout1" runat="server">
Code: <w:EditBox ID="EBCode" runat="server" Bind="Manufacturer.Code" />
<w:CheckBox ID="ckEffectiveOnly" runat="server" Text="Effective only" Checked="true" />
<w:Grid ID="gdSearch" runat="server" KeyBind="Manufacturer.ManufacturerKey" Viewer="Welririx.Resources.ManufacturerInfoViewerApplet">
<w:GridColumn ID="gridColumn1" runat="server" Bind="Manufacturer.ManufacturerKey" HeaderText="Key" />
<w:GridColumn ID="gridColumn2" runat="server" Bind="Manufacturer.Code" HeaderText="Code" />
<w:GridColumn ID="gridColumn3" runat="server" Bind="Manufacturer.EffectiveDate" HeaderText="Effective" />
<w:GridColumn ID="gridColumn4" runat="server" Bind="Manufacturer.ExpireDate" HeaderText="Expires" />
</w:Grid>
</w:SearchGridLayout>
<w:NavigationBar ID="Navigationbar1" runat="server">
<w:TextButton ID="tbDelete" runat="server" Text="Delete" Method="OnMfgDelete" />
<w:TextButton ID="tbExpire" runat="server" Text="Expire" Method="OnMfgExpire" />
</w:NavigationBar>
