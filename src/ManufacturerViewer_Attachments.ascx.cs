namespace Welririx.Resources
{
	using System;
	using Welririx.Core;
	using Welririx.UI.Web;
	using Welririx.Core.Data;
	using Welririx.Core.Xml;
	using Welririx.Core.Business;
	using Welririx.UI.Web.Controls;

	/// <summary>
	///		Summary description for ManufacturerViewer_Attachments.
	/// </summary>
	public class ManufacturerViewer_Attachments : System.Web.UI.UserControl
	{
		/// <summary>
		/// The attachments control is bound from the viewer markup under this name.
		/// </summary>
		protected Welririx.UI.Web.Controls.AttachmentsCtl acManufacturerAttachment;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// InitializeComponent attaches Page_Load before the base init work runs.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();

			base.OnInit(e);

		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
