<%@ Control Language="C#" Inherits="Welririx.Resources.ManufacturerViewer_Comments" %>
Comments: <w:HTMLComments ID="HTMLComments1" runat="server" TextMode="MultiLine" />
