/*
 * Sets the inspection schedule base applet up for trade licenses. It uses IInspection components
 * under the CompList ID "Inspection" and shows TradeInspectionSchedule.aspx in an 800 by 581
 * window titled "Schedule Trade License Inspections".
 */
using System;
using Welririx.Core;
using Welririx.CDR;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.TradeLicense
{
	public class TradeInspectionScheduleApplet : InspectionScheduleBaseApplet
	{
		private const string m_TradeInspection = "Inspection";
		protected override System.Type ComponentType
		{
			get{return typeof(IInspection);}
		}

		protected override int Height
		{
			get{return 581;}
		}

		protected override string Title
		{
			get{return "Schedule Trade License Inspections";}
		}

		protected override string ViewPage
		{
			get{return  (this.PagePath + "/TradeInspectionSchedule.aspx");}
		}

		protected override int Width
		{
			get{return 800;}
		}

		protected override string CompListID
		{
			get{return m_TradeInspection;}
		}

	}
}
