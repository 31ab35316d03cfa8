namespace Welririx.Resources
{
	using System;
	using Welririx.Core;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.Search;

	/// <summary>
	/// The vendor picker that the manufacturer applets open as a child with a vendor code; it
	/// closes with the code of the one vendor selected.
	/// </summary>
	public class VendorPopupApplet : SearchApplet
	{
		/// <summary>
		/// Returns the PageUrl for the applet.
		/// </summary>
		protected override string PageUrl
		{
			get
			{
				return PagePath + "/VendorPopup.aspx";
			}
		}

		/// <summary>
		/// Opens the ModalWindow; the code is kept so InitialLoad can search for it.
		/// </summary>
		public Result InitView(string VendorID)
		{
			Result rReturn = Result.Success;
			this.SaveStateValue("VendorID", VendorID);

			rReturn += OpenModalWindow(this.PageUrl, 800, 636, LoadLocalString("VendorPopupTitle"));

			return rReturn;
		}

		/// <summary>
		/// Shows the code in the code box and the vendors whose codes start with it.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result rReturn = Result.Success;
			EditBox eb = this.FindControl("SearchEdit_EBCode") as EditBox;
			if (eb != null)
			{
				eb.Text = (string)GetStateValue("VendorID");
				rReturn += PerformSearch();
			}
			return rReturn;
		}

		/// <summary>
		/// Closes the modal window with the code of the selected vendor; with none or several
		/// selected the window stays open.
		/// </summary>
		public Result OnSelectVendor()
		{
			Result rReturn = Result.Success;
			GridState gsGridState = (GridState)GetControlValueContaining("sGrid");

			if (gsGridState != null && gsGridState.SelectedRows.Count == 1)
				rReturn += CloseModalView(true, gsGridState.SelectedRows[0].Cells["Vendor.Code"].Value.ToString());

			return rReturn;
		}
	}
}
