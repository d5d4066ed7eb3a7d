using System;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.TradeLicense
{
	/// <summary>
	///		Summary description for TradeInspectionSchedule.
	/// </summary>
	public class TradeInspectionSchedule : Page 
	{
		#region Page Controls
		protected EditBox ebCallDateTime;
		protected EditBox ebScheduledDateTime;
		protected EditBox ebTimePreference;
		protected EditBox ebAssignedTo;
		protected HTMLComments hcComments;

		protected GroupBox Groupbox2;
		protected GroupBox Groupbox5;
		protected GroupBox Groupbox1;

		protected CheckBox cbCallDate;
		protected CheckBox cbScheduleDate;
		protected CheckBox cbTimePref;
		protected CheckBox cbAssignedTo;
		protected CheckBox cbComments;

		protected NavigationBar nbTradeInspSchedule;
		#endregion

		/// <summary>
		/// Page_Load does nothing, and all page behavior lives in the applet. The protected fields
		/// are bound to the markup by control ID, so renaming one breaks that link.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent must run before base.OnInit so that the Load handler is attached
			// before the page lifecycle continues.
			base.OnInit(e);
		}
		
		/// <summary> 
		///		Required method for Designer support - do not modify 
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
