/*
 * Lists trade license inspections that have no recorded result and lets the user record results
 * for the rows they select. The InitView overloads build the starting filters, optionally narrowed
 * to one license and to the current employee, and PerformSearch applies its own result-code filter
 * on each query. OnRecordResult reads the selected inspection keys from the grid and opens a
 * single or a group record-result child applet, and OnUpdateGrid is the close callback that
 * requeries. Two popups write their selection back into fields: the application group popup fills
 * the group name and saves "ApGroupKey", and the trade license popup fills whichever control
 * opened it through a session entry unique to this instance.
 */
using System;
using System.Collections;

using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

using Welririx.CDR;
using Welririx.Search;
using Welririx.Resources;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.AccessControl;

namespace Welririx.CDR.TradeLicense
{
	/// <summary>
	/// Summary description for TradeInspectionRecordResultSearchApplet.
	/// </summary>
	public class TradeInspectionRecordResultSearchApplet : SearchApplet
	{
		public TradeInspectionRecordResultSearchApplet()
		{
		}

		/*************************************************************************
		 *  protected string SessionPopupSource (get)
		 *
		 *  Returns the session string with the "instance id" + "_SOURCE"					
		 *************************************************************************/
		protected string 	SessionPopupSource 
    	{
			get
			{
				// The instance id keeps two open instances in one session from overwriting each
				// other's popup source; an instance id of "A7" gives the key "A7_SOURCE".
				return VContext.InstanceId + "_SOURCE";
			}
		}

		/*************************************************************************
		 *  public Result InitView()
		 *
		 *  Initializes the view with the default search filters.
		 *************************************************************************/
		public override Result InitView()
		{
			Welririx.Core.Data.DBOperativeCollection op = new Welririx.Core.Data.DBOperativeCollection();
			// The starting filter matches inspections whose result code equals a single space.
			op.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.InspectionResult.Code", Welririx.Core.Data.ComparisonOperator.EQUAL,  " "));
			// The assignee filter is added only when the employee id is not a single space;
			// otherwise the list is not narrowed by assignee.
			if (CurrentUser.Employee.EmployeeID != " ")
			{
				op.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.AssignedTo.EmployeeID", Welririx.Core.Data.ComparisonOperator.EQUAL,  CurrentUser.Employee.EmployeeID.ToString()));
			}
			// The layout path and these filters go to the base InitView, which owns showing the
			// view.
			return InitView(true, PagePath + "/TradeInspectionRecordResultSearch.ascx", op);	
		}

		/*************************************************************************
		 *  public Result InitView(int key, bool bOpenInWindow)
		 *
		 *  Give a TradeLicense key, return the inspections list.
		 *************************************************************************/
		public Result InitView(int key, bool bOpenInWindow)
		{
			Welririx.Core.Data.DBOperativeCollection op = new Welririx.Core.Data.DBOperativeCollection();
			// The license key filter is added first, ahead of the same result-code and assignee
			// filters used by the parameterless overload.
			op.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.TradeLicense.TradeLicenseKey", Welririx.Core.Data.ComparisonOperator.EQUAL,  key));
			op.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.InspectionResult.Code", Welririx.Core.Data.ComparisonOperator.EQUAL,  " "));
			if (CurrentUser.Employee.EmployeeID != " ")
			{
				op.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.AssignedTo.EmployeeID", Welririx.Core.Data.ComparisonOperator.EQUAL,  CurrentUser.Employee.EmployeeID.ToString()));
			}
			// Differs from InitView(int) only in passing bOpenInWindow through to the base
			// InitView.
			return InitView(bOpenInWindow, true, PagePath + "/TradeInspectionRecordResultSearch.ascx", op);	
		}

		/*************************************************************************
		 *  public Result InitView(int key)
		 *
		 *  Give a TradeLicense key, return the inspections list.
		 *************************************************************************/
		public Result InitView(int key)
		{
			Welririx.Core.Data.DBOperativeCollection op = new Welririx.Core.Data.DBOperativeCollection();
			op.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.TradeLicense.TradeLicenseKey", Welririx.Core.Data.ComparisonOperator.EQUAL,  key));
			op.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.InspectionResult.Code", Welririx.Core.Data.ComparisonOperator.EQUAL,  " "));
			if (CurrentUser.Employee.EmployeeID != " ")
			{
				op.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.AssignedTo.EmployeeID", Welririx.Core.Data.ComparisonOperator.EQUAL,  CurrentUser.Employee.EmployeeID.ToString()));
			}
			return InitView(true, PagePath + "/TradeInspectionRecordResultSearch.ascx", op);	
		}

		/*************************************************************************
		 *  public Result PerformSearch()
		 *                      
		 *  Perform the actual search or query. 			 		
		 *************************************************************************/
		public override Result PerformSearch()
		{
			Result result = Result.Success;

			Welririx.Core.Data.DBOperativeCollection op = new Welririx.Core.Data.DBOperativeCollection();
			Welririx.Core.Data.DBOperativeCollection Condition1 = new Welririx.Core.Data.DBOperativeCollection();
			// The three conditions are joined with OR inside one nested group, so a result code
			// that is empty, an empty string or a single space all count as unrecorded.
			Condition1.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.InspectionResult.Code", ComparisonOperator.IS_EMPTY));
			Condition1.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.InspectionResult.Code", ComparisonOperator.EQUAL,  ""));
			Condition1.Add(new IDOperativeByCommonID("CDR.TradeLicense", "Inspection.InspectionResult.Code", ComparisonOperator.EQUAL,  " "));

			// The nested group is joined with AND to the other where clauses, so it narrows the
			// search instead of widening it.
			op.Add(new Welririx.Core.Data.IDOpNestCollection(Condition1, Concatinator.OR, Concatinator.AND));
			
			result = this.PerformSearchAddingWhereOps(op);	
			return result;
		}

		/*************************************************************************
		 *  public Result OnGroupNamePopup()							date-11/24/2003
		 *  
		 *  Pop up the group name items.							
		 *************************************************************************/
		public Result OnGroupNamePopup()
		{
			Result	result = Result.Success;
			
			// The current group name text is passed to the popup together with the product family.
			string		strAppGroup = GetControlValueContaining("ebGroupName").ToString();

			string strApp = "Welririx.CDR.ApplicationGroupPopupApplet";
			EventDelegate eventDelegate = new EventDelegate(this.OnGroupClosePopup);
			object[] args = {true, CDRProductFamily.TradeLicense, strAppGroup};

			// OnGroupClosePopup is registered as the callback and receives the popup's grid
			// selection.
			result = CallChildApplet(strApp, eventDelegate, args);

			return result;
		}

		/*************************************************************************
		 *  public Result OnGroupClosePopup(params object[] val)		date-11/24/2003
		 *  
		 *  Add the selected group name into the GroupName search criteria	
		 *************************************************************************/
		public Result OnGroupClosePopup(params object[] val)
		{
			Result	result = Result.Success;

			// Anything other than a GridState as the first value is ignored, and the method still
			// returns success.
			if (null != val && (val.Length > 0) && (val[0] is GridState) )
			{
				GridState gridState = val[0] as GridState;
                    
				if ((null != gridState) && (gridState.SelectedRows.Count > 0))
				{
					foreach(GridState.GridRow row in gridState.SelectedRows)
					{
						foreach(GridState.GridCell col in row.Cells)
						{
							if (col.Column.ID != null)
							{
								if (col.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupKey") == 0)
								{ // Get the right add code item key
									// int.Parse throws if the key cell is not numeric.
									int	iCode = int.Parse(col.Value.ToString());
									// Keys of 1 or less are not saved; a selected key of 1 leaves
									// any earlier "ApGroupKey" value in place.
									if (iCode > 1)
									{
										SaveStateValue("ApGroupKey", iCode);
									}									
								}
								else if (col.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupName") == 0)
								{
									// The group name is written to the control that opened the
									// popup.
									SetControlValue(VContext.SourceID, col.Value.ToString());
								}
							}						
						}
					}
				}
			}
			return result;
		}

		/*************************************************************************
		 *  public Result OnRecordResult()
		 *  
		 *  Go to record results page
		 *************************************************************************/
		private const string	NOINSPECTIONMSG =  "No inspections are selected in the grid.";
		public Result OnRecordResult()
		{
			Result	result =  Result.Success;

			int[] iInspectionKey = GetMultipleInspectionKeys();
			if (null != iInspectionKey)
			{
				if (iInspectionKey.Length == 1)
				{
					string strApp = "Welririx.CDR.TradeLicense.TradeInspectionRecordResultApplet";
					EventDelegate eventDelegate = new EventDelegate(this.OnUpdateGrid);
					object[] args = new object[1];
					args[0] = iInspectionKey[0];
					CallChildApplet(strApp, eventDelegate, args);
				}
				else
				{
					string strApp = "Welririx.CDR.TradeLicense.TradeInspectionRecordResultGroupApplet";
					EventDelegate eventDelegate = new EventDelegate(this.OnUpdateGrid);
					object[] args = new object[1];
					args[0] = iInspectionKey;
					CallChildApplet(strApp, eventDelegate, args);
				}
			}
			else
			{
				OpenMessageBox(NOINSPECTIONMSG);
			}
			
			return result;
		}

		/*************************************************************************
		 *  public Result OnUpdateGrid(params object[] vals)
		 *  
		 *  Call this method to requery the grid
		 *************************************************************************/
		public Result OnUpdateGrid(params object[] vals)
		{
			Result result = Result.Success;
			// The grid is requeried only when the child passes true as its first value, so closing
			// without saving leaves the grid as it is.
			if ((vals.Length > 0) && ((bool)vals[0]))
			{
				result = PerformSearch();
				if (result.IsSuccess)
				{
					// Selections are cleared after a successful requery so that rows picked before
					// the refresh are not used again.
					object gridState = (GridState)GetControlValContaining("gTradeInspections");
					if (null != gridState)
					{										
						result =((GridState)gridState).ClearSelections();
					}
				}
			}
			return result;
		}

		/*************************************************************************
		 *  private int GetInspectionKey()										date-7/30/2003
		 *  
		 *  Retrive the inspection key to allow record result
		 *************************************************************************/
		private int GetInspectionKey()
		{
			int iResult =  0;
			
			string strControl = "";
			// The grid is found as the first control value whose key ends with
			// "gTradeInspections".
			foreach( System.Collections.DictionaryEntry de in VContext.ControlValues )
			{
				if (de.Key.ToString().EndsWith("gTradeInspections"))
				{
					strControl = de.Key.ToString();
					break;
				}
			}
			if (strControl != null)
			{
				GridState	gridState = GetControlValue(strControl) as GridState; 
				if ((null != gridState) && (null != gridState.SelectedKey))
				{
					if (gridState.SelectedRows.Count > 0)
					{
						// The break leaves only the cell loop, so with several rows selected the
						// key of the last row wins, and 0 is returned when nothing matches.
						foreach(GridState.GridRow row in gridState.SelectedRows)
						{
							foreach(GridState.GridCell col in row.Cells)
							{
								if (col.Column.ID != null)
								{
									if (col.Column.Bind.CompareTo("Inspection.InspectionKey") == 0)
									{
										iResult = int.Parse(col.Value.ToString()); 
										break;
									}
								}						
							}
						}					
					}
				}
				else
				{
					// The message is shown only when the grid has no selected key.
					OpenMessageBox("Select a row from the grid.");
				}
			}			

			return iResult;
		}

		/*************************************************************************
		 *  private int[] GetMultipleInspectionKeys()									date-10/25/2004
		 *  
		 *  Retrieve the inspection keys to allow record result of multiple inspections
		 *************************************************************************/
		private int[] GetMultipleInspectionKeys()
		{
			int[] iResult =  null;
			int nIndex = 0;
			
			// The grid's control name is read from the entry stored under
			// SearchApplet.EditBoxGridName.
			string strControl = VContext.ControlValues[SearchApplet.EditBoxGridName] as string;
			if (strControl != null)
			{
				GridState	gridState = GetControlValue(strControl) as GridState; 
				if ((null != gridState) && (gridState.SelectedRows.Count > 0))
				{
					// One slot is allocated per selected row and filled in row order. Three
					// selected rows with keys 10, 12 and 15 give {10, 12, 15}.
					iResult = new int[gridState.SelectedRows.Count];                    
					foreach(GridState.GridRow row in gridState.SelectedRows)
					{
						foreach(GridState.GridCell col in row.Cells)
						{
							if (col.Column.ID != null)
							{
								if (col.Column.Bind.CompareTo("Inspection.InspectionKey") == 0)
								{
									iResult[nIndex] = int.Parse(col.Value.ToString()); 
									nIndex++;
									// The break stops at the first key cell in each row; a row
									// without that column leaves its slot at 0.
									break;
								}
							}
						}
					}					
				}
			}			

			// Null means there is no grid or no selection, and OnRecordResult shows its message
			// for that case.
			return iResult;
		}

		public Result TradeLicensesPopup()
		{
			Result					result = Result.Success;
			object[]				args = { true };
            
			// The opening control's id is saved before the popup opens, because PopupClosed needs
			// it to know which field to fill.
			VContext.Session[SessionPopupSource] = VContext.SourceID; 

			result = CallChildApplet("Welririx.CDR.TradeLicense.TradeLicensesPopupApplet"
									, new EventDelegate(this.PopupClosed)
									, args);
			
			return result;
		}

		public Result PopupClosed(params object[] info)
		{
			// Nothing happens unless a GridState comes back and the source entry still exists in
			// the session.
			if (null != info && (info.Length > 0) && (info[0] is GridState) && VContext.Session[SessionPopupSource] != null)
			{
				string	strReturnBackToSource = (string)VContext.Session[SessionPopupSource];
				// The entry is removed before the selected key is checked, so closing without a
				// selection also discards it.
				VContext.Session.Remove(SessionPopupSource); // remove it, only needed once
                
				GridState gridState = info[0] as GridState;
				if (null != gridState.SelectedKey)
				{
					// The selected key is converted to a string and written into the control that
					// opened the popup, and the result of that write is returned.
					return SetControlValue(strReturnBackToSource, Converter.CastToString(gridState.SelectedKey));
				}
			}

			return Result.Success;	
		}
	}
}
