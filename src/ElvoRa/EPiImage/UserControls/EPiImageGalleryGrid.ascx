<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="EPiImageGalleryGrid.ascx.cs" Inherits="ElvoRa.EPiImage.UserControls.EPiImageGalleryGrid" %>
<%@ Import Namespace="ElvoRa.EPiImage.Code" %>
<asp:Repeater ID="repImages" runat="server">
	<ItemTemplate>
		<div style="float: left; width: <%# ThumbnailWidth %>px; height: <%# GetHeight() %>px;">
			<a href="<%# GetLink(Container.DataItem) %>"><img src="<%# new EPiImageEngine().ResizeImage(ThumbnailWidth, ThumbnailHeight, Transformation, EPiImageEngine.Rotation.NoRotation, GetImage(Container.DataItem).ImageURL) %>" alt="<%# GetImage(Container.DataItem).Description %>" /></a>
			<asp:PlaceHolder runat="server" Visible="<%# ShowDescription %>"><div><%# GetImage(Container.DataItem).Description %></div></asp:PlaceHolder>
			<asp:PlaceHolder runat="server" Visible="<%# ShowDownloadLink %>"><div><a href="<%# GetImage(Container.DataItem).ImageURL %>"><%# DownloadLinkText %></a></div></asp:PlaceHolder>
		</div>
	</ItemTemplate>
</asp:Repeater>
<asp:Literal ID="litMessage" runat="server" />
