/*
 * Code-behind for the page that ManufacturerApplet.InitView shows when a new manufacturer is being
 * created. It only declares the server controls that the markup places on the form and sets the
 * header title; all reading and writing of data is done by the applet. The applet refers to
 * several of these controls by name: it puts a validation message on "EBCode", reads and refreshes
 * "gdContacts", and only runs its added-vendor-row handling while the view page is
 * "CreateManufacturer.aspx".
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.BpmCore;
using Welririx.Core.Logging;
using Welririx.Core.SqlDom;
using Welririx.Core.Utils;
using Welririx.LandManagement;
using Welririx.UI.Web.Visual;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Resources
{
    /// <summary>
    /// C#.NET web page.
    /// </summary>
    public class CreateManufacturer : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// Manufacturer code box; ManufacturerApplet.FinishRule puts its "code already exists"
        /// message on this control by the name "EBCode".
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox EBCode;
        protected Welririx.UI.Web.Controls.EditBox EBEffectiveDate;
        protected Welririx.UI.Web.Controls.EditBox EBExpireDate;
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.UserControlContainer uccInformation;
        protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;
        protected Welririx.UI.Web.Controls.AttachmentsCtl acManufacturerAttachment;
        protected Welririx.UI.Web.Controls.GroupBox gbComments;
        /// <summary>
        /// Contacts grid; the applet reads its GridState by the name "gdContacts" to find deleted
        /// keys and to refresh it after a contact is added.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid gdContacts;
        protected Welririx.UI.Web.Controls.Grid gdVendors;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn3;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn4;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn5;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn6;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn7;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn8;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn9;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn10;
        protected Welririx.UI.Web.Controls.GridColumn gridColumn11;
        protected System.Web.UI.HtmlControls.HtmlForm ManufacturerInfoViewer;

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the Load handler and the title are set
        /// before the page's Load event can fire.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			HeaderTitle = "Create Manufacturer";
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        //*****************************************************************************
        /// <summary>
        /// Page event - occurs when page is initially loaded
        /// </summary>
        //*****************************************************************************
        private void Page_Load(object sender, System.EventArgs e)
        {
            // The same title is also set in InitializeComponent; this assignment sets it again on
            // every load of the page.
            HeaderTitle = "Create Manufacturer";
        }
    }
}
