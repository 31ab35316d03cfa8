<%@ Control Language="C#" %>
<w:SearchGridLayout ID="SearchGridLayout1" runat="server">
Name: <w:EditBox ID="EBName" runat="server" Bind="Contact.Name" />
<w:Grid ID="gdContacts" runat="server">
<w:GridColumn ID="gcContactKey" runat="server" Bind="Contact.ContactKey" HeaderText="Key" />
<w:GridColumn ID="gcName" runat="server" Bind="Contact.Name" HeaderText="Name" />
</w:Grid>
</w:SearchGridLayout>
<w:TextButton ID="tbSearch" runat="server" Text="Search" Method="PerformSearch" />
<w:TextButton ID="tbChoose" runat="server" Text="Choose" Method="OnChooseContact" />
