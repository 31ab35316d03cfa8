namespace Welririx.Resources
{
	using System;


	/// <summary>
	///		Summary description for ManufacturerViewer_Comments.
	/// </summary>
	public class ManufacturerViewer_Comments : System.Web.UI.UserControl
	{
		/// <summary>
		/// The comments control is bound from the viewer markup under this name.
		/// </summary>
		protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Page_Load is attached before base.OnInit runs.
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
