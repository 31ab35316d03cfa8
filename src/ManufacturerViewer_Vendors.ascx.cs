namespace Welririx.Resources
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Welririx.Core;
	using Welririx.UI.Web;
	using Welririx.Core.Data;
	using Welririx.Core.Xml;
	using Welririx.Core.Business;
	using Welririx.UI.Web.Controls;
	using Welririx.Search;

	/// <summary>
	///		Summary description for ManufacturerViewerVendors.
	/// </summary>
	public class ManufacturerViewer_Vendors : System.Web.UI.UserControl
	{
		/// <summary>
		/// The vendors grid is bound from the markup under this name; it is not filled in this
		/// code.
		/// </summary>
		protected Welririx.UI.Web.Controls.Grid gdVendors;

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
