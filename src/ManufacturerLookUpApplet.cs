namespace Welririx.Resources
{
	using System;
	using Welririx.Core;
	using Welririx.UI.Web;
	using Welririx.Core.Data;
	using Welririx.Core.Xml;
	using System.Web.UI;
	using Welririx.Search;
	using Welririx.Core.Business;
	using Welririx.UI.Web.Controls;
	using System.Collections;
	/// <summary>
	/// Summary description for ManufacturerLookUp.
	/// </summary>
	public class ManufacturerLookUpApplet : SearchApplet
	{	
		/// <summary>
		/// Used both as the prefix of the search field names and as the key the manufacturer is
		/// stored under in CompList.
		/// </summary>
		private const string m_MFG="Manufacturer";
		/// <summary>
		/// Command is carried between requests in page state, so the confirm handlers know whether
		/// the pending action is Delete or Expire.
		/// </summary>
		private string Command="";
		private ArrayList KeysToDelete;
		private ArrayList KeysToExpire;
		protected override Result SetDefaultValues ()
		{	
			Result rReturn = Result.Success;
			// The component is created before the base defaults run but is only added to CompList
			// if creation returned a value.
			IManufacturer Manufacturer = (IManufacturer)NewComponent("Welririx.Resources.Manufacturer");            
			rReturn = base.SetDefaultValues();

			if (Manufacturer != null) CompList.Add(Manufacturer, m_MFG);

			return rReturn;
		}
		public override Result InitView()
		{
			return (base.InitView(false, PagePath + "/ManufacturerLookUp.ascx"));	
		}
		/// <summary>
		/// Runs when the confirm pages load: for Delete it sets the confirm button text, for Expire
		/// it fills the expire date box with today.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result rReturn = Result.Success;
			if(Command =="Delete")
			{
				TextButton btn=this.FindControl("tbMfgConfirm") as TextButton;
				if(btn!=null)
				{
					string strText="";
					ServerApplication.Strings.LoadLocalString(ref strText, this, "DeleteManufacturer");
					btn.Text=strText;
				}
			}
			else if(Command=="Expire")
			{
				EditBox eb=this.FindControl("ebExpiredDate") as EditBox;
				if(eb!=null)
				{
					eb.Text=ServerApplication.GetDateNow().ToShortDateString();
				}
			}
			return rReturn;
		}
		protected override Result RetrieveStateSettings()
		{
			Result rReturn = base.RetrieveStateSettings();

			// Command and both key lists come back from state, so a handler on a later request
			// sees the selection made earlier; they are null until first saved.
			Command = (string)GetStateValue("_Command");
			KeysToDelete=(ArrayList)GetStateValue("_KeysToDelete");
			KeysToExpire=(ArrayList)GetStateValue("_KeysToExpire");

			return rReturn;
		}
		
		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings (final);

			SaveStateValue("_Command", Command);
			SaveStateValue("_KeysToDelete", KeysToDelete);
			SaveStateValue("_KeysToExpire", KeysToExpire);
		}

		protected override void CleanUpStateSettings ()
		{
			base.CleanUpStateSettings();
			
			ClearStateValue("_Command");
			ClearStateValue("_KeysToDelete");
			ClearStateValue("_KeysToExpire");			
		}

		//This function has been override here because the logic to search for effective only
		//is different.
		protected override Result PerformSearch (DBOperativeCollection wheres, bool substitute)
		{
			Result rReturn = Result.Success;
			string strSource = "Resources";
			if (wheres == null)
			{
				wheres = new DBOperativeCollection();
			}
			else
			{
				//remove the empty operative (search wildcard) to make the query faster
				if (wheres.Count > 0)
				{
					// Only the first operative is checked; an empty value there stands for a
					// wildcard and is dropped so it adds no condition.
					if (wheres[0].Value != null && wheres[0].Value.ToString().Length == 0)
						wheres.RemoveAt(0);
				}
			}
			if (wheres != null)
			{
				string controlName = GetDecoratedName("ckEffectiveOnly");
				// A missing check box is treated as checked, so the date filter is on by default.
				if(controlName==null || (bool)GetControlValue(controlName)==true)
				{
				DBOperativeCollection col1=new DBOperativeCollection();
				col1.Add((new IDOperativeByCommonID(strSource, m_MFG + ".EffectiveDate",ComparisonOperator.IsNull ,"null")));
				col1.Add((new IDOperativeByCommonID(strSource, m_MFG + ".EffectiveDate",ComparisonOperator.LessThanOrEqualTo  ,ServerApplication.GetDateToday())));
					wheres.Add(new IDOpNestCollection(col1, Concatinator.And, Concatinator.None));
				
				DBOperativeCollection col2= new DBOperativeCollection();
				col2.Add(new IDOperativeByCommonID(strSource, m_MFG + ".ExpireDate",ComparisonOperator.IsNull ,"null"));
				col2.Add(new IDOperativeByCommonID(strSource, m_MFG + ".ExpireDate",ComparisonOperator.GreaterThan ,ServerApplication.GetDateToday()));
					wheres.Add(new IDOpNestCollection(col2, Concatinator.And, Concatinator.None));
				}

				rReturn = base.PerformSearch (wheres, substitute);
			}
			return rReturn;
		}

		/// <summary>
		/// Gets list of selected Manufacturer keys
		/// Returns a result and the list of selected keys
		/// </summary>
		/// <returns></returns>
		private Result GetMfgKeys(out ArrayList RetKeys)
		{
			string controlName="";
			ArrayList keys=new ArrayList();
			foreach (DictionaryEntry item in VContext.ControlValues)
				if (item.Key.ToString().EndsWith("gdSearch"))
				{
					controlName = item.Key.ToString();
					break;
				}

			if (controlName != null)
			{
				GridState gridState = GetControlValue(controlName) as GridState;
        
				if (gridState != null)
				{
					if (gridState.SelectedRows.Count > 0)
					{
						foreach (GridState.GridRow row in gridState.SelectedRows)
							foreach (GridState.GridCell cell in row.Cells)
								if (cell.Column.Bind!=null && cell.Column.Bind.IndexOf("Manufacturer.ManufacturerKey")>=0)
								{
									keys.Add(int.Parse(cell.Value.ToString()));
									break;
								}
					}
					else
					{
						// With no rows selected a message is shown and an empty list comes back,
						// which stops the caller from opening a confirm window.
						string strMessage = "";
						ServerApplication.Strings.LoadLocalString(ref strMessage, this, "SelectAnItem");
						OpenMessageBox (strMessage);
					}
				}
				else
				{
					string strMessage = "";
					ServerApplication.Strings.LoadLocalString(ref strMessage, this, "SelectAnItem");
					OpenMessageBox (strMessage);
				}
			}
			// The result is always Success; an empty list is how callers tell that nothing was
			// chosen.
			RetKeys=keys;
			return Result.Success;
		}

		public Result OnConfirmOK()
		{
			string strNextRule="";
			// Only a pending Delete passes "DeleteConfirm" back when the window closes, so that
			// handler runs next; any other command just closes.
			if(Command=="Delete") strNextRule="DeleteConfirm";
			else
				return this.CloseModalView(false);
			return this.CloseModalView(false, strNextRule);
		}

		/// <summary>
		/// A list of keys to delete or Expire will remain after this function.
		/// Also the string Command will hold the keyword for the appropriate action.
		/// Subsequent action on these business components should be done according to which
		/// Command it currently have.
		/// </summary>
		/// <returns></returns>
		public Result OnMfgDelete()
		{
			Result rResult=Result.Success;
			rResult= GetMfgKeys (out KeysToDelete);
			if(KeysToDelete.Count>0)
			{
				Command="Delete";
				string strMessage = "";
				ServerApplication.Strings.LoadLocalString(ref strMessage, this, "ManufacturerDeleteConfirm");
				rResult = OpenModalWindow(PagePath + "/ConfirmMessage.aspx",400,236,strMessage);
			}

			return rResult;
		}

		/// <summary>
		/// This function will try to delete the all selected
		/// Manufacturers, and displays a message about the operation
		/// Result and/or Result set will be returned to the calling object or function.
		/// </summary>
		/// <returns></returns>
		public Result DeleteConfirm()
		{
			Result rResult=Result.Success;
			// Each key is deleted in turn and the results are combined; the "deleted" message is
			// shown only when every delete succeeded, else the first failure's message.
			foreach(int MfgKey in KeysToDelete )
			{
				rResult+=DeleteMfg(MfgKey);
			}
			string strMessage = rResult.Message;
			if (rResult.IsSuccess)
				ServerApplication.Strings.LoadLocalString(ref strMessage, this, "ManufacturerDeleted");
			OpenMessageBox (strMessage);

			return rResult;
		}

		public Result DeleteMfg(int MfgKey)
		{
			Result rResult=Result.Success;
			IManufacturer Manufacturer = (IManufacturer)NewComponent("Welririx.Resources.Manufacturer");
			
			if (Manufacturer != null)
			{
				// The key is set first so LoadByKey can find the record; the delete runs only when
				// the load succeeded and found data.
				Manufacturer.ManufacturerKey = MfgKey; 
				rResult =Manufacturer.LoadByKey(); 
				if(rResult.IsSuccess&&!rResult.IsNoDataFound)
				 rResult =Manufacturer.DeleteManufacturer(); 
			}
			return (rResult);
		}

		/// <summary>
		/// The Expire flow mirrors Delete: keys go into KeysToExpire and the confirm page opens
		/// only when a row is selected.
		/// </summary>
		public Result OnMfgExpire()
		{
			Result rResult=Result.Success;
			rResult= GetMfgKeys (out KeysToExpire);
			if(KeysToExpire.Count>0)
			{
				Command="Expire";
				string strMessage = "";
				ServerApplication.Strings.LoadLocalString(ref strMessage, this, "ManufacturerExpire");
				rResult=OpenModalWindow(PagePath + "/ExpireManufacturerConfirm.aspx", 420, 310, strMessage);
			}
			return rResult;
		}
		
		public Result OnCancelMfgExpire()
		{
			return (CloseWindow()); 
		}

		/// <summary>
		/// Expire the set of Manufacturers, and closes the window
		/// Result and/or Result set will be returned to the calling object or function.
		/// </summary>
		/// <returns></returns>
		public Result OnExpireConfirmOK()
		{
			Result rResult=Result.Success;
			// The date comes from the expire confirm page, and the expire results are passed back
			// when the modal view closes.
			DateTime dtExpired =(DateTime)GetControlValue("ebExpiredDate"); 
			rResult= CloseModalView(false,ExpireMfg(dtExpired));

			return (rResult);
		}
		
		
		/// <summary>
		/// Marked the set of Manufacturers expiration date to the specified date
		/// Result and/or Result set will be returned to the calling object or function.
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		public Result ExpireMfg(DateTime date)
		{
			Result rResult=Result.Success;
			try
			{
				// Each key is expired in turn and only the last result is kept; an exception opens
				// an error box and returns the result so far.
				if(KeysToExpire.Count>0)
				{
					foreach(int MfgKey in KeysToExpire)
					rResult=DoMfgExpire (MfgKey, date);
				}
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}
			return (rResult); 
		}

		/// <summary>
		/// Performs the Manufacturer expiration for one manufacturer item at a time. This will be 
		/// called by the ExpireMfg function, which will iterate through all the selected
		/// mfg item.
		/// </summary>
		/// <param name="nSelectedKey"></param>
		/// <param name="d"></param>
		/// <returns></returns>
		public Result DoMfgExpire(int nSelectedKey, DateTime d)
		{
			Result rResult=Result.Success;
			// The component held in CompList is reused for every key, so each call loads fresh
			// data over the one before.
			IManufacturer Manufacturer = (IManufacturer)this.CompList.GetByID(m_MFG);
			
			if (Manufacturer != null)
			{
				Manufacturer.ManufacturerKey = nSelectedKey;
				rResult =Manufacturer.LoadByKey(); 
				if(rResult.IsSuccess&&!rResult.IsNoDataFound)
				{
					// Only a manufacturer with no expire date, or one that expires after now, gets
					// the new date; those already expired keep theirs.
					if(Manufacturer.ExpireDate.CompareTo (ServerApplication.GetDateNow())>0 || Manufacturer.ExpireDate==NullDefault.DateTimeDefault)
					{
						Manufacturer.ExpireDate =d;
						rResult =Manufacturer.UpdateManufacturer(); 
					}
				}
			}
			return (rResult);
		}
	}
}
