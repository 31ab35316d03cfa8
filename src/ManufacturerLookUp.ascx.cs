namespace Welririx.Resources
{
	using System;
	using Welririx.Core;
	using Welririx.UI.Web;
	using Welririx.Core.Data;
	using Welririx.Core.Xml;
	using Welririx.Core.Business;
	using Welririx.UI.Web.Controls;
	using Welririx.Search;

	/// <summary>
	///		Summary description for Configuration_BusinessProcess_ManufacturerLookUp.
	/// </summary>
	public class ManufacturerLookUp : System.Web.UI.UserControl
	{
		/// <summary>
		/// The four grid columns, the grid, the effective-only check box, the navigation bar,
		/// layout and code edit box are declared here so the page markup can bind its controls by
		/// these names.
		/// </summary>
		protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn3;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn4;
		protected Welririx.UI.Web.Controls.Grid gdSearch;
		protected Welririx.UI.Web.Controls.CheckBox ckEffectiveOnly;
		protected Welririx.UI.Web.Controls.NavigationBar Navigationbar1;
		protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
		protected Welririx.UI.Web.Controls.EditBox EBCode;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load handler is attached before the
		/// base class raises its own init work.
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
