/*
 * Code-behind for the log form that the grid applet's Add and Edit handlers open as a 620 by 436
 * modal window; it declares the form's controls as protected fields that ASP.NET fills from
 * matching markup IDs.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.CDR;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    ///Grid update log page implementation.
    /// </summary>
    public class TradeInspLogGridUpdate : Welririx.UI.Web.Controls.Page
    {

        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        /// <summary>
        /// The applet decides whether saving this form adds or updates a log from the
        /// IsAddNotUpdate state value, which OnLogAdd sets to true and OnLogChange sets to false.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebLogType;
        protected Welririx.UI.Web.Controls.EditBox ebLogFromDate;
        protected Welririx.UI.Web.Controls.EditBox ebTotalTime;
        protected Welririx.UI.Web.Controls.EditBox ebStartedBy;
        protected Welririx.UI.Web.Controls.EditBox ebStoppedBy;
        protected Welririx.UI.Web.Controls.EditBox ebLogToDate;
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;

        protected void Page_Load(object sender, System.EventArgs e)
        {

        }
    }
}
