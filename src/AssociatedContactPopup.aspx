<%@ Page Language="C#" Inherits="Welririx.Resources.AssociatedContactPopup" %>
<html><head><title>Add a contact</title></head><body><form runat="server">
<w:UserControlContainer ID="uccAssociatedContact" runat="server" Moniker="Welririx.Resources.ContactControlApplet" Bind="ManufacturerContact.Contact.ContactKey" />
<w:NavigationBar ID="Navigationbar1" runat="server">
<w:TextButton ID="tbSave" runat="server" Text="Save" Method="DefaultSaveRule" />
</w:NavigationBar>
</form></body></html>
