<%@ Control Language="C#" Inherits="Welririx.Resources.ManufacturerViewer_Vendors" %>
<w:Grid ID="gdVendors" runat="server" Bind="Manufacturer.VendorManufacturers" KeyBind="Vendor.Code" AddRow="true">
<w:GridColumn ID="gcVendorID" runat="server" Bind="Vendor.Code" HeaderText="Vendor" PopupMethod="OnVendorPopup" />
<w:GridColumn ID="gcName" runat="server" Bind="Vendor.Name" HeaderText="Name" />
</w:Grid>
