<%@ Page Language="C#" Inherits="Welririx.Portal.HomePage" %>
