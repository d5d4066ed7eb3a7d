/*
 * Code-behind base for a user control that shows inspection edit boxes and an HTMLComments control
 * inside a GroupBox. The class is abstract because ASP.NET builds a concrete class from the .ascx
 * markup that derives from it. OnInit connects the Load event and ebInspCallDate's TextChanged
 * event before the page lifecycle continues.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls; 

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    ///	Inspection Tab control - Inspection.
    /// </summary>

    public abstract class TradeInspViewerInspectionTab : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.EditBox ebInspCallDate;
        protected Welririx.UI.Web.Controls.EditBox ebInspCallTime;
        protected Welririx.UI.Web.Controls.EditBox ebInspCallBy;
        protected Welririx.UI.Web.Controls.EditBox ebInspSched;
        protected Welririx.UI.Web.Controls.EditBox ebInspSchedTime;
        protected Welririx.UI.Web.Controls.EditBox ebInspSchedBy;
        protected Welririx.UI.Web.Controls.EditBox ebInspAssignedTo;
        protected Welririx.UI.Web.Controls.EditBox ebInspTimePref;
        protected Welririx.UI.Web.Controls.HTMLComments htmlcComments;
        protected Welririx.UI.Web.Controls.GroupBox gbComments;
        protected Welririx.UI.Web.Controls.EditBox ebLoc;
        protected Welririx.UI.Web.Controls.EditBox ebInspLocation;

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so both handlers are attached before the
        /// Init event is raised. ebInspCallDate must already exist at that point, which holds
        /// because ASP.NET builds the markup's controls before OnInit.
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
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ebInspCallDate.TextChanged += new System.EventHandler(this.ebInspCallDate_TextChanged);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// Runs when ebInspCallDate raises TextChanged, through the subscription made in
        /// InitializeComponent.
        /// </summary>
        private void ebInspCallDate_TextChanged(object sender, System.EventArgs e)
        {
        }
    }
}
