namespace Welririx.Resources
{
	using System;
	using Welririx.UI.Web.Controls;

	/// <summary>
	///		Summary description for Configuration_BusinessProcess_ManufacturerViewer_Information.
	/// </summary>
	public class ManufacturerViewer_Information : System.Web.UI.UserControl
	{
		/// <summary>
		/// The container holds the information user control that the markup places in it.
		/// </summary>
		protected Welririx.UI.Web.Controls.UserControlContainer uccInformation;
	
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
