<%@ Page Language="C#" Inherits="Welririx.Resources.CreateManufacturer" %>
<html><head><title>Create Manufacturer</title></head><body><form id="ManufacturerInfoViewer" runat="server">
<p>Code: <w:EditBox ID="EBCode" runat="server" Bind="Manufacturer.Code" Required="true" />
Effective: <w:EditBox ID="EBEffectiveDate" runat="server" Bind="Manufacturer.EffectiveDate" Date="true" />
Expires: <w:EditBox ID="EBExpireDate" runat="server" Bind="Manufacturer.ExpireDate" Date="true" /></p>
<w:UserControlContainer ID="uccInformation" runat="server" />
<h3>Contacts</h3>
<w:Grid ID="gdContacts" runat="server" Bind="Manufacturer.ManufacturerContact" KeyBind="Contact.ContactKey" AddMethod="OnAddContact" DeleteMethod="OnDeleteContact">
<w:GridColumn ID="gridColumn1" runat="server" Bind="Contact.ContactKey" HeaderText="Key" />
<w:GridColumn ID="gridColumn2" runat="server" Bind="Contact.Name" HeaderText="Name" />
</w:Grid>
<h3>Vendors</h3>
<w:Grid ID="gdVendors" runat="server" Bind="Manufacturer.VendorManufacturers" KeyBind="Vendor.Code" AddRow="true">
<w:GridColumn ID="gcVendorID" runat="server" Bind="Vendor.Code" HeaderText="Vendor" PopupMethod="OnVendorPopup" />
<w:GridColumn ID="gridColumn3" runat="server" Bind="Vendor.Name" HeaderText="Name" />
</w:Grid>
<w:GroupBox ID="gbComments" runat="server" GroupingText="Comments"><w:HTMLComments ID="HTMLComments1" runat="server" TextMode="MultiLine" /></w:GroupBox>
<p>Attachment: <w:AttachmentsCtl ID="acManufacturerAttachment" runat="server" /></p>
<w:NavigationBar ID="NavigationBar1" runat="server">
<w:TextButton ID="tbFinish" runat="server" Text="Finish" Method="FinishRule" />
</w:NavigationBar>
</form></body></html>
