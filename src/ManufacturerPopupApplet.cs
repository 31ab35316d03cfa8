/*
 * Runs a modal search popup for manufacturers. A code can be saved in state under "ManufacturerID"
 * before the window opens. InitialLoad then copies it into the code box and searches.
 * PerformSearch builds the filters from that saved code and the effective-only checkbox.
 * OnSelectManufacturer closes the window and returns the chosen row's code. OnCodeChanged,
 * ClearForm and cleanup drop the saved code.
 */
namespace Welririx.Resources
{
	using System;
	using Welririx.Core;
	using Welririx.UI.Web;
	using Welririx.Core.Data;
	using Welririx.Core.Xml;
	using System.Web.UI;
	using Welririx.Core.Business;
	using Welririx.UI.Web.Controls;
	using Welririx.Search;


	/// <summary>
	/// Summary description for ManufacturerPopup.
	/// </summary>
	public class ManufacturerPopupApplet : SearchApplet
	{	
		private const string _Manufacturer="Manufacturer";
		
		/// <summary>
		/// Returns the PageUrl for the applet.
		/// </summary>
		protected override string PageUrl
		{
			get
			{
				return PagePath + "/ManufacturerPopup.aspx";
			}
		}

		public ManufacturerPopupApplet()
		{
		}
		
		protected override void SaveStateSettings (bool final)
		{
			base.SaveStateSettings(final);
		}

		protected override Result RetrieveStateSettings ()
		{
			return base.RetrieveStateSettings();
		}
		
		protected override void CleanUpStateSettings ()
		{
			base.CleanUpStateSettings();
			// Removes the code stored by InitView(string), so the next opening starts without a
			// prefilled search.
			ClearStateValue("ManufacturerID");
		}
	
		//Instantiates a new IManufacturer and adds it to the comp list
		protected override Result SetDefaultValues ()
		{	
			Result rReturn = Result.Success;
			IManufacturer Manufacturer = (IManufacturer)NewComponent("Welririx.Resources.Manufacturer");
			// Results are combined with +=, so a failure in the base defaults still reaches the
			// caller.
			rReturn += base.SetDefaultValues();

			// The component is registered under "Manufacturer" only when NewComponent returned
			// one.
			if (Manufacturer != null) CompList.Add(Manufacturer, _Manufacturer);
			return rReturn;
		}
		
		/// <summary>
		/// Opens the ModalWindow
		/// </summary>
		/// <returns>Result</returns>
		public override Result InitView()
		{
			Result rReturn = Result.Success;
			string strTitle = ServerApplication.Strings.LoadLocalString("ManufacturerPopupTitle",this);
			rReturn += OpenModalWindow(this.PageUrl, 800, 636, strTitle); 

			return rReturn;
		}

		/// <summary>
		/// Opens the ModalWindow
		/// </summary>
		/// <returns>Result</returns>
		public Result InitView(string ManufacturerID)
		{
			Result rReturn = Result.Success;
			// Saved before the window opens so that InitialLoad on the popup page can read it
			// back.
			this.SaveStateValue("ManufacturerID", ManufacturerID);

			string strTitle = ServerApplication.Strings.LoadLocalString("ManufacturerPopupTitle",this);
			rReturn += OpenModalWindow(this.PageUrl, 800, 636, strTitle); 

			return rReturn;
		}
		
		protected override Result InitialLoad()
		{
			Result rReturn = Result.Success;
			// If we have a ManufacturerID, load in the data
			string strManufacturerID = (string)GetStateValue("ManufacturerID");
			// A null or empty code skips both the prefill and the automatic search.
			if (strManufacturerID != null && strManufacturerID.Length>0)
			{
				// If the edit box is not found under this decorated name, no search runs here.
				EditBox eb = this.FindControl("SearchEdit_EBCode") as EditBox;
				if(eb!=null)
				{
					eb.Text=strManufacturerID;
					rReturn+=PerformSearch();
				}

			}
			return rReturn;
		}
		
		public override Result PerformSearch()
		{
			Result rReturn = Result.Success;
			DBOperativeCollection wheres=new DBOperativeCollection();

			// The prefix comes from state, not from the edit box, so clearing state turns this
			// filter off even if the box still shows text.
			string strManufacturerID = (string)GetStateValue("ManufacturerID");
			if (strManufacturerID != null && strManufacturerID.Length>0)
			{
			
					// Prefix match: a saved code "AB" matches a manufacturer coded "AB100".
					wheres.Add(new IDOperativeByCommonID("Resources", "Manufacturer.Code", ComparisonOperator.StartsWith, strManufacturerID));
				}
			string controlName = GetDecoratedName("ckEffectiveOnly");
			// A missing checkbox counts as checked, so only an unchecked box drops the date
			// filters.
			if(controlName==null || (bool)GetControlValue(controlName)==true)
			{
				// These nested groups test each date column against null and against today.
				DBOperativeCollection col1=new DBOperativeCollection();
				col1.Add((new IDOperativeByCommonID("Resources", "Manufacturer.EffectiveDate",ComparisonOperator.IsNull ,"null")));
				col1.Add((new IDOperativeByCommonID("Resources", "Manufacturer.EffectiveDate",ComparisonOperator.LessThanOrEqualTo  ,ServerApplication.GetDateToday())));
				wheres.Add(new IDOpNestCollection(col1, Concatinator.And, Concatinator.None));
				
				DBOperativeCollection col2= new DBOperativeCollection();
				col2.Add(new IDOperativeByCommonID("Resources", "Manufacturer.ExpireDate",ComparisonOperator.IsNull ,"null"));
				col2.Add(new IDOperativeByCommonID("Resources", "Manufacturer.ExpireDate",ComparisonOperator.GreaterThan ,ServerApplication.GetDateToday()));
				wheres.Add(new IDOpNestCollection(col2, Concatinator.And, Concatinator.None));
			}
			rReturn = base.PerformSearch(wheres, false);
			return (rReturn);
		}
		
		/// <summary>
		/// This method will close the modal window and return the ManufacturerID (selected row).
		/// </summary>
		/// <returns>Result</returns>
		public Result OnSelectManufacturer()
		{
			Result rReturn = Result.Success;
			// Finds the grid's state by any control value whose name contains "sGrid".
			GridState gsGridState =(GridState)GetControlValueContaining("sGrid");

			// Exactly one row must be selected; with none or several, the window stays open and
			// Success is returned.
			if (gsGridState != null && gsGridState.SelectedRows.Count == 1)
			{
				string strManufacturerID = gsGridState.SelectedRows[0].Cells["Manufacturer.Code"].Value.ToString();
			
				// The selected Manufacturer.Code is handed back to the opener as the modal result.
				rReturn+=CloseModalView(true, strManufacturerID);
			}
			
			return rReturn; 
		}
		public void OnCodeChanged()
		{
			this.ClearStateValue("ManufacturerID");
		}
		public override Result ClearForm()
		{
			this.ClearStateValue("ManufacturerID");
			return base.ClearForm ();
		}
	}
}
