/*
 * Code-behind for an inspection history user control. It declares a history grid whose columns
 * cover the inspection type, result, call, schedule, start and completion times, location and
 * comments, plus a record-results label. Its only method is an empty Page_Load, so the control
 * adds no logic of its own.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.CDR.TradeLicense;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.Search;

namespace TradeLicenseInspectionApplet
{
    /// <summary>
    ///        Inspection history user control.
    /// </summary>
    public class TradeInspectionHistory : System.Web.UI.UserControl
    {
        /// <summary>
        /// Protected fields that ASP.NET binds to the controls with matching IDs in the control's
        /// markup.
        /// </summary>
        protected Welririx.UI.Web.Controls.Label recordResultsLink;
        /// <summary>
        /// The grid that the column fields below belong to; nothing in this class fills it.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid historyGrid;
        protected Welririx.UI.Web.Controls.GridColumn gcKey;
        protected Welririx.UI.Web.Controls.GridColumn gcType;
        protected Welririx.UI.Web.Controls.GridColumn gcTypeNo;
        protected Welririx.UI.Web.Controls.GridColumn gcPartial;
        protected Welririx.UI.Web.Controls.GridColumn gcResult;
        protected Welririx.UI.Web.Controls.GridColumn gcResultDate;
        protected Welririx.UI.Web.Controls.GridColumn gcResultBy;
        protected Welririx.UI.Web.Controls.GridColumn gdAssignedTo;
        protected Welririx.UI.Web.Controls.GridColumn gcCallDateTime;
        protected Welririx.UI.Web.Controls.GridColumn gcCallBy;
        protected Welririx.UI.Web.Controls.GridColumn gcScheduleDate;
        protected Welririx.UI.Web.Controls.GridColumn gcScheduledBy;
        protected Welririx.UI.Web.Controls.GridColumn gcTimePreference;
        protected Welririx.UI.Web.Controls.GridColumn gcInspectedBy;
        protected Welririx.UI.Web.Controls.GridColumn gcStartDateTime;
        protected Welririx.UI.Web.Controls.GridColumn gcCompletedDateTime;
        protected Welririx.UI.Web.Controls.GridColumn gcLocation;
        protected Welririx.UI.Web.Controls.GridColumn gcComments;

        /// <summary>
        /// On Page Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {

        }


    }
}
