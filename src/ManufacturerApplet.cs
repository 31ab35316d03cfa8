/*
 * Runs the create-manufacturer screen: InitView shows CreateManufacturer.aspx, and
 * SetDefaultValues registers one new, empty Manufacturer component in CompList under
 * "Manufacturer". Contacts are picked in AssociatedContactPopupApplet, and OnContactAddClosed adds
 * the returned link to the in-memory collection; contact and vendor deletions only remove items
 * from the in-memory collections. None of this is written to the database until FinishRule
 * validates the page, checks that the code is unused and calls Add. OnVendorPopup and
 * OnVendorPopupClosed pass the id of the calling control between requests through the state key
 * "SV_SourceId".
 */
using System;
using System.ComponentModel;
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
    public class ManufacturerApplet : VisualApplet
    {
        #region "Private Constants"

        private const string m_MFG = "Manufacturer";
        
        #endregion
        #region "State Values"

        /// <summary>
        /// Kept in applet state rather than in a field, so the value set by InitView can be read
        /// again on later requests.
        /// </summary>
        protected string CurrentPage
        {
            get { return (string)GetStateValue("CurrentPage"); }
            set { SaveStateValue("CurrentPage", value); }
        }
        
		/// <summary>
		/// Removes this applet's own state keys after the base cleanup, so a later use of the
		/// applet does not see an old page name or vendor source id.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("CurrentPage");
			ClearStateValue("SV_SourceId");
        }

        #endregion
        #region "Private Routines"
        /// <summary>
        /// Loads a throwaway manufacturer by code and returns true unless the lookup reports no
        /// data found, so any other outcome of LoadByID is also treated as "exists".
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

			// Linear scan that stops at the first contact with the same key; an empty collection
			// gives false.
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

        #endregion
        #region "Overrides"
        /// <summary>
        /// If SetViewPage throws, the error box is shown and the initial Success is returned, and
        /// CurrentPage is left as it was.
        /// </summary>
        public override Result InitView()
        {
            Result result = Result.Success;

            try
            {   
                result = SetViewPage(PagePath + "/CreateManufacturer.aspx");

                CurrentPage = "CreateManufacturer.aspx";
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return result;
        }
         
		protected override Result SetDefaultValues()
		{
			Result aResult = base.SetDefaultValues();
			IManufacturer aMfg = (IManufacturer)NewComponent("Welririx.Resources.Manufacturer");

			if (aMfg != null)
			{
				// The contact list is switched off from auto-loading and emptied, so it holds only
				// the contacts chosen on this screen.
				aMfg.ProcessCollectionsRecursively = true;
				aMfg.ManufacturerContact.AutoLoad = false;
				aMfg.ManufacturerContact.Clear();
                
				CompList.Add(aMfg, m_MFG);
			}
			else
			{
				// If the component could not be created, nothing is registered under
				// "Manufacturer" and the result from the base class is still returned.
				OpenMessageBox("Error creating manufacturer object in SetDefaultValues()");
			}
			return aResult;
		}


		/// <summary>
		/// Only on the create page: for each added vendor row, the "gcVendorID" cell is matched
		/// against the vendor links in the collection bound to the grid, and the matching vendor is
		/// reloaded by its code. Rows with no match are skipped, and each load result is added into
		/// the returned result.
		/// </summary>
		protected override Result BindAddedGridRows(GridState grid, out bool bContinue)
		{
			Result aResult = Result.Success;

			aResult = base.BindAddedGridRows(grid, out bContinue);

			if (VContext.Page.ViewPage == "CreateManufacturer.aspx")
			{
				ComponentCollection aManufacturerVendorCollection = (ComponentCollection)GetComponentProperty(grid.Bind);
				string sVendorID = null;

				foreach (GridState.GridRow gr in grid.AddedRows)
				{
					sVendorID = gr.Cells["gcVendorID"].Value.ToString();
					foreach (IVendorManufacturer aManufacturerVendorComponent in aManufacturerVendorCollection)
					{
						if (aManufacturerVendorComponent.Vendor.Code == sVendorID)
						{
							aResult += aManufacturerVendorComponent.Vendor.LoadByID();
							break;
						}
					}
				}			
			}

			return aResult;
		}
        
		/// <summary>
		/// Steps run in order: page controls, then child applets, which must succeed with
		/// Information severity, then the code check, then Add. If the code is taken, Success is
		/// returned with a message on EBCode and nothing is saved. Only a successful Add leads back
		/// to the home page.
		/// </summary>
		public Result FinishRule()
		{
			Result result = Result.Success;

			try
			{
				if (ValidatePageControls())
				{
					result = ValidateChildApplets();

					if (result.IsSuccess && result.Severity == ResultSeverity.Information)
					{
						IManufacturer aMfg = (IManufacturer)CompList.GetByID(m_MFG);

						if (aMfg != null)
						{
							if (DoesCodeExist(aMfg.Code))
							{
								result = Result.Success;
								string sMessage = "";
								Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sMessage, this, "ManufacturerIDExists");
								SetValidationMessage("EBCode", sMessage);
							}
							else
							{
								result = aMfg.Add();

								if (result.IsSuccess)
									ReturnToHomePage();
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}

			return result;
		}

		#region Contact Methods

		/// <summary>
		/// Opens the contact picker; OnContactAddClosed is called with what the popup returns when
		/// it closes.
		/// </summary>
		public Result OnAddContact()
		{
			Result result = Result.Success;

			result = CallChildApplet("Welririx.Resources.AssociatedContactPopupApplet", new EventDelegate(OnContactAddClosed));
		
			return result;
		}

		/// <summary>
		/// Deleted grid keys are cast to int and matched against ContactKey; each match is removed
		/// from the in-memory collection only, and keys with no match are ignored.
		/// </summary>
		public Result OnDeleteContact(params object[] obj)
		{
			Result result = Result.Success;
			IManufacturer aMfg = (IManufacturer)CompList.GetByID(m_MFG);
			IManufacturerContact aMfgContact = null;
			GridState aGridState = (GridState)GetControlValue("gdContacts");

			if (aGridState != null)
			{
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
                        aMfg.ManufacturerContact.Remove(aMfgContact);
					}
				}
			}

			return result;
		}

		//*******************************************************************
		//	THIS RULE EXECUTES AFTER ADD A NEW ASSOCIATED CONTACT SELECTION
		//*******************************************************************
		public Result OnContactAddClosed(params object[] obj)
		{
			Result result = Result.Success;
			string sMessage = "";

			// obj[0] is the ManufacturerContact the popup hands to CloseModalView; an empty
			// argument list leaves everything unchanged.
			if (obj.Length > 0)
			{
				IManufacturer aMfg = (IManufacturer)CompList.GetByID(m_MFG);
				IManufacturerContact aMfgCnt = (IManufacturerContact)obj[0];

				// Contacts whose key is 1 are skipped without a message.
				if (aMfg != null && aMfgCnt != null && aMfgCnt.Contact.ContactKey != 1)
				{
					if (!IsDuplicateContact(aMfg, aMfgCnt.Contact.ContactKey))
					{
						// The contact is loaded by key first and is only added if it is found, so
						// the refreshed grid can show its details.
						result = aMfgCnt.Contact.LoadByKey();

						if (result.IsSuccess && result.IsNoDataFound == false)
						{
							result += aMfg.ManufacturerContact.Add(aMfgCnt);

							GridState aGridState = (GridState)GetControlValue("gdContacts");

							if (aGridState != null)
							{
								aGridState.Refresh(true);
							}
						}
					}
					else
					{
						// A contact already in the list is not added again; instead a localized
						// message is shown on the contacts grid.
						Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sMessage, this, "DuplicateContactAdded");
						SetValidationMessage("gdContacts", sMessage);
					}
				}
			}

			return result;
		}

		#endregion Contact Methods

		/// <summary>
		/// Vendor grid deletions are keyed by vendor code string; each matching link is removed
		/// from VendorManufacturers in memory, and unknown codes are ignored. comp is the CompList
		/// id of the manufacturer.
		/// </summary>
		protected override Result DeleteGridRows(GridState gs, string comp)
		{
			Result result = Result.Success;
			IManufacturer aMfg = (IManufacturer)CompList.GetByID(comp);
			IVendorManufacturer aVendorMfg = null;
            
			if (gs != null)
			{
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
                        aMfg.VendorManufacturers.Remove(aVendorMfg);
					}
				}
			}

			return result;
		}


        public Result OnVendorPopup()
        {
            Result result = Result.Success;
            // The id of the control that raised the event is kept in state, because the callback
            // runs on a later request and has to write the chosen code back into it.
            string sId = VContext.SourceID;
			
			//	save the control that called the sub applet
			SaveStateValue("SV_SourceId", sId);

            string sVendorCode = (string)GetControlValueContaining(sId);
            // The control's current value is passed to the vendor popup as its starting code.
            result = CallChildApplet("Welririx.Resources.VendorPopupApplet", new EventDelegate(OnVendorPopupClosed), new object[] { sVendorCode });

            return result;
        }
        public Result OnVendorPopupClosed(params object[] parameters)
        {
			Result result = Result.Success;
            if (parameters != null && parameters.Length > 0)
            {
                // The first parameter is the chosen vendor code; it is written into the saved
                // source control, and the state key is then cleared. With no parameters, the key
                // stays until CleanUpStateSettings.
                string sVendorCode = parameters[0].ToString();
				
				//	fetch the original caller
				object oId = GetStateValue("SV_SourceId");
				
                result += SetControlValueContaining((string)oId, sVendorCode);

				ClearStateValue("SV_SourceId");
			}
            return result;
        }
        
		#endregion
    }
}
