<%@ Application Codebehind="Global.asax.cs" Inherits="OKPlatform.WebApiApplication" Language="C#" %>
