/*
 * Views and edits an existing manufacturer in a tabbed window. SetDefaultValues leaves exactly one
 * Manufacturer component in CompList, and InitView loads it by the key it is given before opening
 * ManufacturerInfoViewer.aspx. InitialLoad fills only the Information tab; the Rule_swp* methods
 * fill each tab when it is asked for. Unlike ManufacturerApplet, adding or deleting a contact or
 * vendor link is written to the database at once, each in its own transaction, after which the
 * manufacturer is reloaded and the grid refreshed. DefaultUpdateRule blocks saving a code that
 * belongs to another manufacturer.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.BpmCore;
using Welririx.Core.Data;
using Welririx.Core.Logging;
using Welririx.Portal;
using Welririx.UI.Web.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

namespace Welririx.Resources
{
    public class ManufacturerInfoViewerApplet : InfoViewerApplet
    {
        #region "Private Constants"
        
        private const string m_MFG = "Manufacturer";
        
        #endregion

        #region "Overrides"

        /// <summary>
        /// Removes the vendor popup's source id, which OnVendorPopupClosed in this class does not
        /// clear.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            ClearStateValue("SV_SourceId");
        }
        
		protected override Result SetDefaultValues()
        {
			Result aResult = Result.Success;

			try
			{
				aResult = base.SetDefaultValues();

				// CompList is emptied first, so GetByID("Manufacturer") finds only the component
				// added here, created for the current user.
				if (CompList != null)
					CompList.Clear();

                CompList.Add(NewComponent("Welririx.Resources.Manufacturer", Context.CurrentUser), m_MFG);
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}

            return aResult;
        }
        public override Result InitView(object objKey)
        {
            Result result = Result.Success;

            try
            {
                // InitInfoViewer runs before the load. objKey must be a boxed int; any other type
                // throws, and the exception goes to the error box.
                InitInfoViewer(objKey, m_MFG);
		
				int iKey = (int)objKey;
				IManufacturer aMfg = (IManufacturer)CompList.GetByID(m_MFG);
				if (aMfg != null)
				{
					aMfg.ManufacturerKey = iKey;
					// If the load fails, a localized message is shown and the window is not
					// opened; if the component is missing, result stays Success and the window
					// opens.
					result = aMfg.LoadByKey();
				}

                if (result.IsSuccess)
                {
                    result = OpenWindow(PagePath + "/ManufacturerInfoViewer.aspx", 800, 636);
                }
                else
                {
					string sMessage = "";
					Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sMessage, this, "LoadManufacturerInfoViewer");
                    OpenMessageBox(sMessage);
				}
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}

			return result;
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			TabPane tp = (TabPane)FindControl("TPViewer");

			if (tp != null)
			{
				// Each tab gets this applet instance's id so that its events come back here. Only
				// the tab whose Method is "Rule_swpInformation" gets content now; the other tabs
				// wait for their rule methods.
				foreach (TabPage tpTab in tp.Controls)
				{
					//Set the context for each tab
					tpTab.AppletId = VContext.InstanceId;
					switch (tpTab.Method)
					{
						case "Rule_swpInformation":
							result = tpTab.LoadContent(PagePath + "/ManufacturerViewer_Information.ascx");
							break;
					}
				}
			}

			// The base InitialLoad result is added to the tab loading result rather than replacing
			// it.
			result += base.InitialLoad();

			return result;
		}
        
		/// <summary>
		/// Returns true unless loading by code reports no data found.
		/// </summary>
		protected bool DoesCodeExist(string MFGCode)
		{
			Result aResult = Result.Success;
			bool bResult = false;
			IManufacturer aMFG = (IManufacturer)NewComponent("Welririx.Resources.Manufacturer");

			aMFG.Code = MFGCode;
			aResult = aMFG.LoadByID();

			bResult = (aResult.IsNoDataFound == false);

			return bResult;
		}

		//********************************************************************************
		//	This method checks the incoming Contact Key against the manufacturer collection
		//	to see if it already exists (i.e. If we should allow a duplicate entry into the
		//	collection.
		//********************************************************************************
		private bool IsDuplicateContact(IManufacturer aMfg, int iKey)
		{
			bool bRetval = false;

			// Stops at the first link whose contact key matches; an empty collection gives false.
			foreach (IManufacturerContact aMfgContact in aMfg.ManufacturerContact)
			{
				if (iKey == aMfgContact.Contact.ContactKey)
				{
					bRetval = true;
					break;
				}
			}

			return bRetval;
		}

		//********************************************************************************
		//	This method checks the incoming Manufacturer code and its Key against the
		//  database to see if the code is duplicate. It is only considered duplicate
		//	when the Manufacturer Key is > 1 and the code is found under a different key.
		//********************************************************************************
		public bool IsDuplicateCode(IManufacturer oMfg)
		{
			Result aResult = Result.Success;
			bool bDuplicate = false;
			IManufacturer oDupMfg = null;

			// The lookup is done on a copy, so loading by code fills the copy and leaves the
			// edited manufacturer untouched.
			oDupMfg = (IManufacturer)NewComponent("Welririx.Resources.Manufacturer");
			aResult = oDupMfg.CopyFrom(oMfg);

			if (aResult.IsSuccess && oDupMfg != null)
			{
				// Example: the record being edited has key 42. If its code belongs to key 57, the
				// loaded copy has key 57, so the result is true. If the code is unchanged, the
				// copy reloads key 42, so the result is false. With a key of 1 or less, no lookup
				// is done and the result is false.
				int iMfgKey = (int)oMfg.GetProperty("ManufacturerKey");
						
				//	If the key is 1, we are creating it for the first time...
				if (iMfgKey > 1)
				{
					aResult = oDupMfg.LoadByID();

					if (aResult.IsSuccess && aResult.IsNoDataFound == false)
					{
					    if ((int)oDupMfg.GetProperty("ManufacturerKey") != iMfgKey)
							bDuplicate = true;
					}
				}
			}

			return bDuplicate;
		}

		#region Manufacturer Rules
		//********************************************************************************
		// Overrides DefaultUpdateRule to check the manufacturer code for duplicates
		// before the update is made
		//********************************************************************************
		public override Result DefaultUpdateRule()
		{
			Result aResult = Result.Success;

			try
			{
				IManufacturer aMfg = (IManufacturer)CompList.GetByID(m_MFG);
				
				if (aMfg != null)
				{
					// Set before the check and the base update.
					aMfg.ProcessCollectionsRecursively = true;

					// A duplicate code still returns Success but skips the base update, leaving
					// only the validation message on EBCode.
					if (IsDuplicateCode(aMfg))
					{
						aResult = Result.Success;
						string sMessage = "";
						Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sMessage, this, "ManufacturerIDInfoViewerExists");
						SetValidationMessage("EBCode", sMessage);
					}
					else
					{
						aResult = base.DefaultUpdateRule();
					}
				}
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}

            return aResult;
        }
		#endregion Manufacturer Rules

		#region Tab Rules
		//********************************************************************************
		//	This method is used to populate the "Information" tab.		
		//********************************************************************************
		public Result Rule_swpInformation(params object[] keys)
		{
			Result aResult = Result.Success;

			// Each tab rule passes the source control of the event and keys[0], which must be a
			// string and must be present, to FillTab together with its own user control path.
			aResult = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/ManufacturerViewer_Information.ascx");

			return aResult;
		}

		//********************************************************************************
		//	This method is used to populate the "Contacts" tab.		
		//********************************************************************************
		public Result Rule_swpContacts(params object[] keys)
		{
			Result aResult = Result.Success;
        
			aResult = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/ManufacturerViewer_Contacts.ascx");

			return aResult;
		}
		//********************************************************************************
		//	This method is used to populate the "Vendors" tab.		
		//********************************************************************************
		public Result Rule_swpVendors(params object[] keys)
		{
			Result aResult = Result.Success;
        
			aResult = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/ManufacturerViewer_Vendors.ascx");

			return aResult;
		}
		//********************************************************************************
		//	This method is used to populate the "Attachments" tab.		
		//********************************************************************************
		public Result Rule_swpAttachments(params object[] keys)
		{
			Result aResult = Result.Success;
        
			aResult = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/ManufacturerViewer_Attachments.ascx");

			return aResult;
		}
		//********************************************************************************
		//	This method is used to populate the "Comments" tab.		
		//********************************************************************************
		public Result Rule_swpComments(params object[] keys)
		{
			Result aResult = Result.Success;
        
			aResult = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/ManufacturerViewer_Comments.ascx");

			return aResult;
		}
		#endregion Tab Rules

		#region Contact Methods
		public Result OnAddContact()
		{
			// The popup's result comes back through OnContactAddClosed, which saves it directly.
			return CallChildApplet("Welririx.Resources.AssociatedContactPopupApplet", new EventDelegate(OnContactAddClosed));
		}

		//*******************************************************************
		//	THIS RULE EXECUTES AFTER ADD A NEW ASSOCIATED CONTACT SELECTION
		//*******************************************************************
		public Result OnContactAddClosed(params object[] obj)
		{
			Result result = Result.Success;
			
			if (obj.Length > 0)
			{
				IManufacturer aMfg = (IManufacturer)CompList.GetByID(m_MFG);
				IManufacturerContact aMfgCnt = (IManufacturerContact)obj[0];

				// Contacts whose key is 1 are skipped; aMfgCnt is used without a null check here.
				if (aMfg != null && aMfgCnt.Contact.ContactKey != 1)
				{
					if (!IsDuplicateContact(aMfg, aMfgCnt.Contact.ContactKey))
					{
						// The link is tied to this manufacturer's key and then added inside its
						// own transaction; if Add fails, the rollback result is added to the
						// failure.
						aMfgCnt.Manufacturer.ManufacturerKey = aMfg.ManufacturerKey;
						result = aMfgCnt.BeginTransaction();

						if (result.IsSuccess)
						{
							result = aMfgCnt.Add();

							if (result.IsSuccess)
							{
								result =aMfgCnt.CommitTransaction();

								// The grid is found by a name containing "gdContacts". The
								// manufacturer is reloaded before the refresh, so the grid shows
								// the committed row.
								GridState aGridState = (GridState)GetControlValueContaining("gdContacts");

								if (aGridState != null)
								{
									aMfg.LoadByKey();
									aGridState.Refresh(true);
								}
							}
							else
								result +=aMfgCnt.RollBackTransaction();
						}
					}
					else
					{
						string sMessage = "";
						Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sMessage, this, "DuplicateContactInfoViewerAdded");
						// The message goes on the decorated grid name, matching the
						// containing-name lookup used above.
						SetValidationMessage(GetDecoratedName("gdContacts"), sMessage);
					}
				}
			}

			return result;
		}

		public Result OnDeleteContact(params object[] obj)
		{
			Result result = Result.Success;
			IManufacturer aMfg = (IManufacturer)CompList.GetByID(m_MFG);
			IManufacturerContact aMfgContact = null;
			GridState aGridState = (GridState)GetControlValueContaining("gdContacts");

			if (aGridState != null)
			{
				// Each deleted key is matched by contact key and deleted from the database in its
				// own transaction; keys with no match are ignored.
				foreach (int id in aGridState.DeletedKeys)
				{
					aMfgContact = null;

					foreach (IManufacturerContact mfgCnt in aMfg.ManufacturerContact)
					{
						if (mfgCnt.Contact.ContactKey == id)
						{
							aMfgContact = mfgCnt;
							break;
						}
					}

					if (aMfgContact != null)
					{
						result = aMfgContact.BeginTransaction();

						if (result.IsSuccess)
						{
							result = aMfgContact.Delete();

							if (result.IsSuccess)
							{
								result = aMfgContact.CommitTransaction();

								if (aGridState != null)
								{
									// After a commit, the grid is refreshed and the manufacturer
									// is reloaded, so later keys in this loop are searched in the
									// reloaded collection.
									aGridState.Refresh(true);
									aMfg.LoadByKey();
								}
							}
							else
								result += aMfgContact.RollBackTransaction();
						}
					}
				}
			}

			return result;
		}
		#endregion Contact Methods

		protected override Result DeleteGridRows(GridState gs, string comp)
        {
            Result result = Result.Success;
			IManufacturer aMfg = (IManufacturer)CompList.GetByID(comp);
			IVendorManufacturer aVendorMfg = null;
            
			if (gs != null)
			{
				// Deleted vendor rows are matched by vendor code. Each matching link is deleted in
				// its own transaction, and a failed Delete is rolled back with the results
				// combined.
				foreach (string id in gs.DeletedKeys)
				{
					aVendorMfg = null;

					foreach (IVendorManufacturer vendorMfg in aMfg.VendorManufacturers)
					{
						if (vendorMfg.Vendor.Code == id)
						{
							aVendorMfg = vendorMfg;
							break;
						}
					}

					if (aVendorMfg != null)
					{
						result = aVendorMfg.BeginTransaction();

						if (result.IsSuccess)
						{
							result = aVendorMfg.Delete();

							if (result.IsSuccess)
							{
								result = aVendorMfg.CommitTransaction();

								if (gs != null)
								{
									// After each commit, the grid is refreshed and the
									// manufacturer reloaded, so the next code is looked up in
									// fresh data.
									gs.Refresh(true);
									aMfg.LoadByKey();
								}
							}
							else
								result += aVendorMfg.RollBackTransaction();
						}
					}
				}
			}

			return result;
		}

        public Result OnVendorPopup()
        {
            Result result = Result.Success;
            // The id of the calling control is saved in state, so the callback on a later request
            // knows which control to fill.
            string sId = VContext.SourceID;
			
			//	save the control that called the sub applet
			SaveStateValue("SV_SourceId", sId);

            string sVendorCode = (string)GetControlValueContaining(sId);
            result = CallChildApplet("Welririx.Resources.VendorPopupApplet", new EventDelegate(OnVendorPopupClosed), new object[] { sVendorCode });

            return result;
        }
        public Result OnVendorPopupClosed(params object[] parameters)
        {
			Result result = Result.Success;

            if (parameters != null && parameters.Length > 0)
            {
                string sVendorCode = parameters[0].ToString();
				
				//	fetch the original caller
				object oId = GetStateValue("SV_SourceId");
				
                // The code is written into the saved control, and the state key is left in place
                // until CleanUpStateSettings removes it.
                result += SetControlValueContaining((string)oId, sVendorCode);
			}

            return result;
        }
        #endregion
    }
}
