<%@ Control Language="C#" Inherits="Welririx.Resources.ManufacturerViewer_Attachments" %>
Attachment: <w:AttachmentsCtl ID="acManufacturerAttachment" runat="server" />
