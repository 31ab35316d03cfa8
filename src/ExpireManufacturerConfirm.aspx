<%@ Page Language="C#" Inherits="Welririx.Resources.ExpireManufacturerConfirm" %>
<html><head><title>Expire</title></head><body><form runat="server">
<w:GroupBox ID="GroupBox1" runat="server">Expire on: <w:EditBox ID="ebExpiredDate" runat="server" Date="true" Required="true" /></w:GroupBox>
<w:NavigationBar ID="NavigationBar1" runat="server">
<w:TextButton ID="tbOK" runat="server" Text="OK" Method="OnExpireConfirmOK" />
<w:TextButton ID="tbCancel" runat="server" Text="Cancel" Method="OnCancelMfgExpire" />
</w:NavigationBar>
</form></body></html>
