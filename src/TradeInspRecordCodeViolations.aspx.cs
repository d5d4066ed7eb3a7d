/*
 * Code-behind for a page whose controls are declared here as protected fields. They include three
 * GroupArea containers, a CheckBox and several EditBox inputs, the Grid gdSearch with six
 * GridColumn fields, and a GroupBox holding an HTMLComments control. ASP.NET assigns each field
 * the control whose markup ID matches the field name. Any behaviour comes from the Welririx Page
 * base class and the markup, since Page_Load has no statements.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    ///Inspection record code violations page implementation.
    /// </summary>
    public class TradeInspRecordCodeViolations : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// A field whose name has no matching control ID in the markup is left null, so a rename
        /// must be made in both the markup and this class.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.GroupArea gbCodeViolationSearch;
        protected Welririx.UI.Web.Controls.CheckBox ckEffectiveOnly;
        protected Welririx.UI.Web.Controls.EditBox ebCodeViol;
        protected Welririx.UI.Web.Controls.EditBox ebCVGroup;
        protected Welririx.UI.Web.Controls.EditBox ebDescription;
        protected Welririx.UI.Web.Controls.GroupArea gbCodeViolationSearchGrid;
        /// <summary>
        /// The gc-prefixed GridColumn fields below are declared next to gdSearch by name only; this
        /// class does not attach them to the grid.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid gdSearch;
        protected Welririx.UI.Web.Controls.GridColumn gcCodeViol;
        protected Welririx.UI.Web.Controls.GridColumn gcCVGrp;
        protected Welririx.UI.Web.Controls.GridColumn gcDescription;
        protected Welririx.UI.Web.Controls.GridColumn gcCodeViolText;
        protected Welririx.UI.Web.Controls.GridColumn gcEffDate;
        protected Welririx.UI.Web.Controls.GridColumn gcExpDate;
        protected Welririx.UI.Web.Controls.GroupArea gbViolatedCode;
        protected Welririx.UI.Web.Controls.EditBox ebViolatedDateTime;
        protected Welririx.UI.Web.Controls.EditBox ebViolatedStatus;
        protected Welririx.UI.Web.Controls.EditBox ebViolatedStatusDateTime;
        protected Welririx.UI.Web.Controls.EditBox ebViolatedLocation;
        protected Welririx.UI.Web.Controls.GroupBox gbHtmlComments;
        protected Welririx.UI.Web.Controls.HTMLComments htmlCodeViolationComments;

        protected void Page_Load(object sender, System.EventArgs e)
        {

        }

    }
}
