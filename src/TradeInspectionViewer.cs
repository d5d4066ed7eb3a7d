/*
 * Declares the code-behind for an ASP.NET viewer page that shows a trade license, its application
 * and applicants, one inspection's scheduling and result details, and a grid of code violations.
 * It derives from InfoViewerPage and adds no data loading of its own: nothing in this class reads
 * or writes the control fields. Its runtime wiring is one step, done in OnInit: Page_Load is
 * attached to the Load event before the base Init logic runs.
 */
using Welririx.Core;
using Welririx.UI.Web.Controls;
using System;
using Welririx.Core.Data;
using Welririx.CDR;

namespace Welririx.CDR.TradeLicense
{
    public class TradeInspectionViewer : Welririx.UI.Web.Controls.InfoViewerPage
    {
        #region FORM VARIABLES

        /// <summary>
        /// These fields are protected so ASP.NET can assign them from controls with matching IDs in
        /// the page markup. A field whose ID has no matching control stays null, so check that
        /// before using it.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.EditBox ebLICENSENO;
        protected Welririx.UI.Web.Controls.EditBox ebLicenseType;
        protected Welririx.UI.Web.Controls.EditBox ebWorkType;
        protected Welririx.UI.Web.Controls.EditBox ebOccupancyType;
        protected Welririx.UI.Web.Controls.EditBox ebTradeLicenseArea;
        protected Welririx.UI.Web.Controls.EditBox ebApplicationName;
        protected Welririx.UI.Web.Controls.EditBox ebPriority;
        protected Welririx.UI.Web.Controls.EditBox ebNoOfPlans;
        protected Welririx.UI.Web.Controls.EditBox ebNoOfPages;
        protected Welririx.UI.Web.Controls.EditBox ebDeclaredValuation;
        protected Welririx.UI.Web.Controls.EditBox ebParentLICENSENO;
        protected Welririx.UI.Web.Controls.UserControlContainer uccAddress;
        protected Welririx.UI.Web.Controls.GroupBox ivpProperty;
        /// <summary>
        /// These are column objects rather than a grid. Only column-level settings, such as a
        /// header or visibility, can be reached through them from code-behind.
        /// </summary>
        protected Welririx.UI.Web.Controls.GridColumn gcApplicantCapacity;
        protected Welririx.UI.Web.Controls.GridColumn gcApplicantCapacityType;
        protected Welririx.UI.Web.Controls.GridColumn gcApplicantCoName;
        protected Welririx.UI.Web.Controls.GridColumn gcPrimaryApplicant;
        protected Welririx.UI.Web.Controls.GridColumn gcApplicantEffective;
        protected Welririx.UI.Web.Controls.GridColumn gcApplicantExpire;
        protected Welririx.UI.Web.Controls.GridColumn gcApplicantComments;
        protected Welririx.UI.Web.Controls.GroupBox ivpApplInfo;
        protected Welririx.UI.Web.Controls.EditBox ebInspNo;
        protected Welririx.UI.Web.Controls.GroupBox ivpInspInfo;
        protected Welririx.UI.Web.Controls.GroupBox ivpResults;
 
        /// <summary>
        /// Inspection timestamps are split across paired boxes (call, started, completed and result
        /// each have a date box and a time box). Reading or changing one full timestamp touches two
        /// controls.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebInspType;
        protected Welririx.UI.Web.Controls.EditBox ebInspTypeNo;
        protected Welririx.UI.Web.Controls.EditBox ebInspCallDate;
        protected Welririx.UI.Web.Controls.EditBox ebInspCallTime;
        protected Welririx.UI.Web.Controls.EditBox ebInspCallBy;
        protected Welririx.UI.Web.Controls.EditBox ebInspSchedBy;
        protected Welririx.UI.Web.Controls.EditBox ebInspSchedTime;
        protected Welririx.UI.Web.Controls.EditBox ebInspSched;
        protected Welririx.UI.Web.Controls.EditBox ebApplLocation;
        protected Welririx.UI.Web.Controls.EditBox ebInspAssignedTo;
        protected Welririx.UI.Web.Controls.EditBox ebInspTimePref;
        protected Welririx.UI.Web.Controls.EditBox ebInspLocation;
        protected Welririx.UI.Web.Controls.EditBox ebInspResult;
        protected Welririx.UI.Web.Controls.EditBox ebInspBy;
        protected Welririx.UI.Web.Controls.EditBox ebInspStartedDate;
        protected Welririx.UI.Web.Controls.EditBox ebInspStartedTime;
        protected Welririx.UI.Web.Controls.EditBox ebInspComplDate;
        protected Welririx.UI.Web.Controls.EditBox ebInspComplTime;
        protected Welririx.UI.Web.Controls.EditBox ebInspResultDate;
        protected Welririx.UI.Web.Controls.EditBox ebInspResultTime;
        protected Welririx.UI.Web.Controls.EditBox ebInspResultBy;
        /// <summary>
        /// The start and stop odometer readings are separate boxes, so any distance would have to
        /// be computed from both values.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebInspOdometerStart;
        protected Welririx.UI.Web.Controls.EditBox ebInspOdometerStop;
        protected Welririx.UI.Web.Controls.EditBox ebInspSameTripInsp;
  
        /// <summary>
        /// The six columns that follow belong with this grid of violations for the inspection. Each
        /// column carries one violation field, from code through comments.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid gInspCodeViols;
        protected Welririx.UI.Web.Controls.GridColumn gcCodeViolCode;
        protected Welririx.UI.Web.Controls.GridColumn gcCodeViolDateTime;
        protected Welririx.UI.Web.Controls.GridColumn gcCodeViolStatus;
        protected Welririx.UI.Web.Controls.GridColumn gcCodeViolStatusDateTime;
        protected Welririx.UI.Web.Controls.GridColumn gcCodeViolLocation;
        protected Welririx.UI.Web.Controls.GridColumn gcCodeViolComments;

        protected Welririx.UI.Web.Controls.NavigationBar nbTradeInspectionViewer;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        /// <summary>
        /// Tab pages split the viewer into panes, so a control is visible only while its tab is
        /// active.
        /// </summary>
        protected Welririx.UI.Web.Controls.TabPage tabPage1;
        protected Welririx.UI.Web.Controls.TabPage tabPage2;
        protected Welririx.UI.Web.Controls.TabPage tabPage3;
        /// <summary>
        /// Previous and Next are page buttons, but no click handler for them is attached in this
        /// class.
        /// </summary>
        protected Welririx.UI.Web.Controls.Button btPrevious;        
        protected Welririx.UI.Web.Controls.Button btNext;
        protected Welririx.UI.Web.Controls.MenuCommand mcInspRecordResults;
        protected Welririx.UI.Web.Controls.TabPage tabPage7;
        protected Welririx.UI.Web.Controls.TabPane tpInspApplInfo;
        protected Welririx.UI.Web.Controls.EditBox ebLocation;
        protected Welririx.UI.Web.Controls.TabPage tpgApplViewer9;
        protected Welririx.UI.Web.Controls.Label lblMobile;
        protected Welririx.UI.Web.Controls.Label lblMobileInfo;
        protected System.Web.UI.WebControls.Label Label1;
    
        #endregion

        /// <summary>
        /// Runs on every request, first loads and postbacks alike, because InitializeComponent
        /// subscribes it without a condition. The body is empty, so nothing here fills the
        /// controls.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
         
        }

        #region Web Form Designer generated code
        /// <summary>
        /// Overrides the Init phase so the Load subscription exists before the Load phase, which
        /// always comes after Init in the page lifecycle.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // Called after InitializeComponent so the subscription is in place before the page's
            // own Init handling and Init event run. Dropping this call would skip the base class's
            // Init work.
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

        private void ebOccupancyType_TextChanged(object sender, System.EventArgs e)
        {

        }


        private void ebApplicationName_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void ebInspSchedTime_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void ebInspStartedTime_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void EditBox1_TextChanged(object sender, System.EventArgs e)
        {

        }
    }
}
