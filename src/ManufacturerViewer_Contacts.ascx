<%@ Control Language="C#" Inherits="Welririx.Resources.ManufacturerViewer_Contacts" %>
<w:Grid ID="gdContacts" runat="server" Bind="Manufacturer.ManufacturerContact" KeyBind="Contact.ContactKey" AddMethod="OnAddContact" DeleteMethod="OnDeleteContact">
<w:GridColumn ID="gcContactKey" runat="server" Bind="Contact.ContactKey" HeaderText="Key" />
<w:GridColumn ID="gcName" runat="server" Bind="Contact.Name" HeaderText="Name" />
</w:Grid>
