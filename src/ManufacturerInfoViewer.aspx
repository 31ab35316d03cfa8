<%@ Page Language="C#" Inherits="Welririx.Resources.ManufacturerInfoViewer" %>
<html><head><title>Manufacturer</title></head><body><form runat="server">
<w:GroupBox ID="GroupBox1" runat="server">
Code: <w:EditBox ID="EBCode" runat="server" Bind="Manufacturer.Code" Required="true" />
Effective: <w:EditBox ID="EBEffectiveDate" runat="server" Bind="Manufacturer.EffectiveDate" Date="true" />
Expires: <w:EditBox ID="EBExpireDate" runat="server" Bind="Manufacturer.ExpireDate" Date="true" />
</w:GroupBox>
<w:TabPane ID="TPViewer" runat="server">
<w:TabPage ID="tabPage1" runat="server" Text="Information" Method="Rule_swpInformation" />
<w:TabPage ID="tabPage2" runat="server" Text="Contacts" Method="Rule_swpContacts" />
<w:TabPage ID="tabPage3" runat="server" Text="Vendors" Method="Rule_swpVendors" />
<w:TabPage ID="tabPage4" runat="server" Text="Attachments" Method="Rule_swpAttachments" />
<w:TabPage ID="tabPage5" runat="server" Text="Comments" Method="Rule_swpComments" />
</w:TabPane>
<w:NavigationBar ID="NavigationBar1" runat="server">
<w:TextButton ID="tbUpdate" runat="server" Text="Update" Method="DefaultUpdateRule" />
</w:NavigationBar>
</form></body></html>
