/*
 * Code-behind for the page that updates a violated trade code's status; its controls are protected
 * fields bound from the page markup, and the page runs no code of its own on load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.UI.Web.Controls;
using Welririx.Core;

namespace Welririx.CDR.TradeLicense
{
	/// <summary>
	/// Page for updating the status of a violated trade code.
	/// </summary>
	public class UpdateTradeCodeViolationStatus : Welririx.UI.Web.Controls.Page
	{
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.GroupArea gbViolatedCode;
		protected Welririx.UI.Web.Controls.EditBox ebStatus;
		protected Welririx.UI.Web.Controls.EditBox ebViolatedStatusDateTime;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
		protected Welririx.UI.Web.Controls.HTMLComments ebCVComments;

		/// <summary>
		/// Empty handler: the page's behavior comes from its base class and the declared controls.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
