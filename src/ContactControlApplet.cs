namespace Welririx.Resources
{
	using System;
	using Welririx.Core;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.Search;

	/// <summary>
	/// The contact picker that AssociatedContactPopup embeds: it lists the contacts at once, and
	/// PrimaryKey holds the ContactKey of the one chosen.
	/// </summary>
	public class ContactControlApplet : SearchApplet
	{
		/// <summary>
		/// The chosen contact's ContactKey (an int); null until one is chosen.
		/// </summary>
		public object PrimaryKey { get; private set; }

		public override Result InitView()
		{
			return base.InitView(true, PagePath + "/ContactControl.ascx");
		}

		public Result OnChooseContact()
		{
			Result rReturn = Result.Success;
			GridState gsGridState = (GridState)GetControlValueContaining("sGrid");

			if (gsGridState != null && gsGridState.SelectedRows.Count == 1)
				PrimaryKey = gsGridState.SelectedRows[0].Cells["Contact.ContactKey"].Value;

			return rReturn;
		}
	}
}
