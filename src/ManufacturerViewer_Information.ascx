<%@ Control Language="C#" Inherits="Welririx.Resources.ManufacturerViewer_Information" %>
<p>The code and dates above are this manufacturer's; Update stores them.</p>
<w:UserControlContainer ID="uccInformation" runat="server" />
