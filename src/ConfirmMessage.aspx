<%@ Page Language="C#" Inherits="Welririx.Resources.ConfirmMessage" %>
<html><head><title>Confirm</title></head><body><form runat="server">
<w:GroupBox ID="GroupBox1" runat="server">Do you want to go on?</w:GroupBox>
<w:NavigationBar ID="NavigationBar1" runat="server">
<w:TextButton ID="tbMfgConfirm" runat="server" Text="OK" Method="OnConfirmOK" />
<w:TextButton ID="tbCancel" runat="server" Text="Cancel" Method="CloseWindow" />
</w:NavigationBar>
</form></body></html>
