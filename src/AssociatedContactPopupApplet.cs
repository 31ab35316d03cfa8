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
    public class AssociatedContactPopupApplet : ChildVisualApplet
    {   
        #region "Private Members"

    	private const string m_MFGCNTC = "ManufacturerContact";
        
        #endregion "Private Members"

        #region "Overrides"

		//*******************************************************************
		//	THIS RULE EXECUTES AT APPLET LOAD TIME ONLY
		//*******************************************************************
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			// The contact component is created before the base defaults run, but it is only
			// registered afterwards, so the base call cannot clear or replace it.
			IManufacturerContact aMfgCnct = (IManufacturerContact)NewComponent("Welririx.Resources.ManufacturerContact");

			result = base.SetDefaultValues();

			// When the component cannot be created the popup still opens, and closing it returns
			// no contact to the caller.
			if (aMfgCnct != null)
				CompList.Add(aMfgCnct, m_MFGCNTC);

			return result;
		}

        public override Result DefaultSaveRule()
        {
            Result result = Result.Success;
            
			// The popup closes only when the child applets validate with an Information severity;
			// any warning or error keeps it open.
			result = ValidateChildApplets();

			if (result.IsSuccess && result.Severity == ResultSeverity.Information)
			{
				// The registered contact is passed back so the parent's close handler receives it
				// as its first argument.
				IManufacturerContact aMfgCnct = (IManufacturerContact)CompList.GetByID(m_MFGCNTC);

				if (aMfgCnct != null)
					result = CloseModalView(false, aMfgCnct);
				else
					result = CloseModalView();
			}

			return result;
        }

		protected override Result CheckContinue()
		{
			Result result = Result.Success;

			// Only one child applet - the ContactControlApplet.  We have to close out of it after
			// the required information is available.  If we have all the information we require then
			// we must close down the applet.
			try
			{
				// Closing happens here as soon as the embedded contact applet reports an integer
				// primary key, without waiting for a save.
				if (ChildDelegates.Count > 0)
				{
					VisualDelegate visDel = FindChild("Welririx.Resources.ContactControlApplet");

					// FindChild may return a delegate of another moniker, so the moniker is
					// compared again before its key is used.
					if (visDel != null && visDel.Moniker.CompareTo("Welririx.Resources.ContactControlApplet") == 0)
					{
						object oVal = GetDelegateProperty(visDel, "PrimaryKey");

						// A key that is not boxed as an int, or an empty bind path, leaves the
						// popup open.
						if (oVal is int && visDel.Bind != null && visDel.Bind.Length > 0)
						{
							//	set the component property using the no decorator version
							//	then get the actual delegate property and set it
							SetComponentProperty(visDel.Bind, oVal);

							IManufacturerContact aMfgContact = (IManufacturerContact)CompList.GetByID(m_MFGCNTC);

							if (aMfgContact != null)
								result = CloseModalView(false, aMfgContact);
							else
								result = CloseModalView();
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
		
		public override Result InitView()
		{
			Result result = Result.Success;

			string strTitle = LoadLocalString("AddAssociatedContacts");

			// The window size is fixed at 900 by 376 pixels.
			result = OpenModalWindow(PagePath + "/AssociatedContactPopup.aspx", 900, 376, strTitle);

			return result;
		}

		#endregion "Overrides"
    }
}
