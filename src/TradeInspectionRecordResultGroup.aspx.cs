/*
 * Code-behind for a web page whose edit boxes hold inspection details; OnInit attaches the Load
 * and result-date change handlers, and both handlers are empty, so the page adds no logic of its
 * own beyond its base page.
 */
#region Using directives

using System;
using Welririx.CDR.TradeLicense;

using Welririx.UI.Web.Controls;
using PageBase = Welririx.UI.Web.Controls.Page;


namespace Welririx.CDR.TradeLicense
{
	public class TradeInspectionRecordResultGroup : PageBase
	{
		protected EditBox ebInspBy;
		protected EditBox ebInspStartedDate;
		protected EditBox ebInspComplDate;
		protected EditBox ebInspResult;
		protected EditBox ebInspResultDate;
		protected EditBox ebInspHrs;
		protected EditBox ebInspOdometerStart;
		protected EditBox ebInspOdometerStop;
		protected UserControlContainer uccSwap;
		protected GroupBox gbMain;
		protected NavigationBar nbInspectionResults;
		protected EditBox ebSameTripInspNo;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

        protected override void OnInit( EventArgs e )
        {
            // Handlers are attached before base.OnInit, so they exist before Load or TextChanged
            // can fire.
            InitializeComponent();
            base.OnInit( e );
        }

        private void InitializeComponent()
        {

            this.ebInspResultDate.TextChanged += new System.EventHandler( this.ebInspResultDate_TextChanged );
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// Reached through the TextChanged subscription; its empty body means a changed result date
        /// does nothing here.
        /// </summary>
        private void ebInspResultDate_TextChanged(object sender, System.EventArgs e)
        {

        }
   }
}
