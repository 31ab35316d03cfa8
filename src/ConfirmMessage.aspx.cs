using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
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
    public class ConfirmMessage : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// The confirmation page has no server logic, and its controls are driven from the markup
        /// and the owning applet.
        /// </summary>
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.TextButton tbMfgConfirm;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;

        #region Web Form Designer generated code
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
        }
    }
}
