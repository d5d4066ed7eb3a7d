/*
 * Drives a popup that searches inspection result codes and returns the chosen grid row.
 * SetDefaultValues registers three components in CompList: a single result that holds the search
 * code and description, the result collection behind the grid, and a filter group collection. The
 * InitView overloads copy the caller's criteria into that single result before opening the page,
 * and the two-argument overload also rebuilds the filter groups. InitialLoad and
 * OnInspectionResultSearch then call LoadFilterCode, which reads both the criteria and the filter
 * groups. A delete goes ahead only when OnInspectionResultDelete finds no inspection using the
 * deleted codes.
 */
using System;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.CDR;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.TradeLicense
{
	/// <summary>
	/// Popup for searching and selecting inspection result codes.
	/// </summary>
	public class TradeInspectionResultCodePopupApplet : ChildVisualApplet
	{
		/// <summary>
		/// Shown by DeleteGridRows whenever OnInspectionResultDelete does not report success with
		/// no data found.
		/// </summary>
		private const string CODEINUSE = "The result code cannot be deleted because it is currently in use.";
		/// <summary>
		/// CompList ID of the filter group collection, filled by the two-argument InitView and read
		/// by LoadFilterCode; when it is empty, LoadFilterCode searches all result codes.
		/// </summary>
		private const string filterGroup = "FilterGroupCollection";

		public TradeInspectionResultCodePopupApplet()
		{
		}

		protected override string PageUrl
		{
			get { return(this.PagePath+"/TradeInspectionResultCodePopup.aspx"); }
		}

		/// <summary>
		/// Appends "_SOURCE" to the context instance id, so an instance id of "X7" gives
		/// "X7_SOURCE".
		/// </summary>
		protected string SessionPopupSource
		{
			get { return(((Context)this.VContext).InstanceId+"_SOURCE"); }
		}

		/// <summary>
		/// The three components are registered only when the base defaults succeed; later methods
		/// fetch them by these IDs through CompList.GetByID.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result lResult = base.SetDefaultValues();

			if(lResult.IsSuccess)
			{
				CompList.Add("Welririx.CDR.TradeLicense.InspectionResult", "InspectionResult");
				CompList.Add("Welririx.CDR.TradeLicense.InspectionResultCollection", "InspectionResults");
				CompList.Add("Welririx.CDR.TradeLicense.FilterGroupCollection", filterGroup);
			}
			return(lResult);
		}

		protected override Result InitialLoad()
		{
			Result lResult = Result.Success;

			lResult += base.InitialLoad();
			IInspectionResult lResCode = (IInspectionResult) CompList.GetByID("InspectionResult");
			
			// Load Result codes
			lResult += LoadFilterCode(lResCode);
			
			return(lResult);
		}

		/// <summary>
		/// OnInspectionResultDelete reports success with no data found only when no inspection uses
		/// any deleted key, and only then do the rows go. Any other outcome refreshes the grid and
		/// shows CODEINUSE. That includes the error it returns when the grid or its deleted keys
		/// are missing.
		/// </summary>
		protected override Result DeleteGridRows(GridState gs) 
		{
			Result lResult = Result.Success;
			lResult = OnInspectionResultDelete();
			if(lResult.IsSuccess && lResult.IsNoDataFound) 
			{
				// After the base deletion the result collection is reloaded so the grid no longer
				// lists the removed codes.
				lResult = base.DeleteGridRows(gs);
				// refresh grid..
				IInspectionResultCollection gridColl2 = (IInspectionResultCollection) CompList.GetByID("InspectionResults");
				if(gridColl2 != null) 
				{
					lResult += gridColl2.Load();
				}
			} 
			else 
			{
				gs.Refresh(true);
				base.OpenMessageBox(CODEINUSE);
			}
			return(lResult);
		}

		/// <summary>
		/// Setting IsClean before the criteria are copied means the copied values are not left
		/// flagged when the popup opens at 600 by 536.
		/// </summary>
		public Result InitView(IInspectionResult oInspRes)
		{
			Result lResult = Result.Success;

			//This is used to clear out any lingering Component Demand flags
			this.IsClean = true;

			if (lResult.IsSuccess)
			{
				IInspectionResult lResCode = (IInspectionResult) CompList.GetByID("InspectionResult");
				lResCode.Code         = oInspRes.Code;				
				lResCode.Description  = oInspRes.Description;				

				lResult = OpenModalWindow(PageUrl, 600, 536, "Result Code Popup");
			}
			return(lResult);
		}

		/// <summary>
		/// Limits the popup to the filter groups of the inspections' type, but only when exactly
		/// one distinct type with a key above 1 appears. For types 3 and 3 the groups of type 3 are
		/// used. For types 3 and 5 the type list is cleared, no groups load and every code is
		/// shown.
		/// </summary>
		public Result InitView(IInspectionResult oInspRes,IInspectionCollection objInspections)
		{
			Result lResult = Result.Success;
			
			//This is used to clear out any lingering Component Demand flags
			this.IsClean = true;

			int	inspTypeKey=0;
			if (lResult.IsSuccess)
			{
				IInspectionResult lResCode = (IInspectionResult) CompList.GetByID("InspectionResult");
				lResCode.Code        = oInspRes.Code;				
				lResCode.Description = oInspRes.Description;				

				bool matchUnavailable		= false;
				bool matchShowAllCodes	= false;
				IFilterGroupCollection lNewFGColl = (IFilterGroupCollection) CompList.GetByID(filterGroup);
				IInspectionTypeCollection lInspTypeColl = (IInspectionTypeCollection) this.NewComponent("Welririx.CDR.TradeLicense.InspectionTypeCollection",CurrentUser.UserInfo);
				IInspectionType existingInsp=null;
				IFilterGroup cFg = null;
				if(lNewFGColl!=null && lInspTypeColl!=null)
				{
					#region loop for inspections with an InspectionType key greater than 1
					// Keys of 1 or less are skipped, so such inspections never restrict the codes.
					foreach(IInspection inspection in objInspections)
					{
						inspTypeKey = Converter.CastToInt(inspection.InspectionType.InspectionTypeKey);
						if(inspTypeKey>1)
						{
							lInspTypeColl.FindByKey(inspTypeKey,ref existingInsp);
							if(existingInsp==null)
							{
								lInspTypeColl.Add(inspection.InspectionType);
							}
							// A second distinct type empties the list and ends the loop, so the
							// loop below runs at most once.
							if(lInspTypeColl.Count>1)
							{
								lInspTypeColl.Clear();
								break;
							}
						}
					}
					#endregion

					// Emptied first so groups from an earlier popup cannot carry over into this
					// search.
					lNewFGColl.Clear();
					foreach(IInspectionType newInspType in lInspTypeColl)
					{
						DBOperativeCollection lDBOpCollMain = new DBOperativeCollection();
						IFilterGroupCollection lNewFGCollAlt =  (IFilterGroupCollection) this.NewComponent("Welririx.CDR.TradeLicense.FilterGroupCollection",CurrentUser.UserInfo);
						#region Determine What filters apply to this inspection type
						if(lNewFGColl!=null && lNewFGCollAlt != null)
						{
							//Determine What filters apply to this inspection type
							//Create DBOp
							lDBOpCollMain.Add(new IDOperativeByCommonID("CDR.TradeLicense", "FilterGroup.GroupType", ComparisonOperator.Equal, CDRFilterCodeGroupType.ResultCode));
							lDBOpCollMain.Add(new IDOperativeByCommonID("CDR.TradeLicense", "FilterGroup.InspectionTypeLinks.InspectionType", ComparisonOperator.Equal, newInspType.InspectionTypeKey));
							lResult += lNewFGCollAlt.Load(lDBOpCollMain);
							// A type with no result-code filter groups sets matchUnavailable, and
							// the collection is later cleared to show all codes.
							if (lNewFGCollAlt.Count == 0)
							{
								matchUnavailable = true;
								break;
							}
							else
							{
								#region Remove Duplicate FilterGroups
								//Add only the FilterGroups that are not in the collection yet
								foreach(IFilterGroup lFGItem in lNewFGCollAlt)
								{
									// A group marked ShowAllCode stops the merge; the collection
									// is then cleared so nothing is filtered.
									if (lFGItem.ShowAllCode)
									{
										matchShowAllCodes = true;
										break;
									}

									// FindByKey by FilterGroupKey keeps a group out when it was
									// already added.
									lNewFGColl.FindByKey(lFGItem.FilterGroupKey, ref cFg);
									if (cFg == null)
									{
										lResult += lNewFGColl.Add(lFGItem);
									}
								}
								if (matchShowAllCodes)
									break;
								#endregion
							}
						}
						#endregion
					}
					#region Check for exception and Clear FilterGroup
					//If ShowAll Codes is found or no filter applies, clear the filters so all Result codes are shown
					if (matchShowAllCodes || matchUnavailable)
					{
						lResult += lNewFGColl.Clear();
					}

					#endregion 

				}
				// This runs even when the filter setup failed; an error gathered in lResult is
				// kept with the result of opening the window.
				lResult += OpenModalWindow(PageUrl, 800, 536, "Result Code Popup");
			}
			return(lResult);
		}


		/// <summary>
		/// Each deleted key is checked, up to the first in use. The result reports no data found
		/// when no inspection has any of the result codes.
		/// </summary>
		public Result OnInspectionResultDelete()
		{
			Result lResult = Result.Success;

			// The grid state is looked up by a control name containing "gInspResult".
			GridState grid = (GridState) this.GetControlValueContaining("gInspResult");

			// This error is neither a success nor a no-data result, so DeleteGridRows treats it as
			// a code in use.
			if (grid == null || grid.DeletedKeys.Count == 0)
			{
				return(new Result(100, ResultSeverity.System, "Could not find grid or grids deleted keys in control list"));
			}

			// Empty keys and a single-space key are skipped without a query.
			foreach (string lKeys in grid.DeletedKeys)
			if (lKeys != null && lKeys.Length > 0 && lKeys.CompareTo(" ")!=0)
			{
				IInspectionCollection lInspColl = (IInspectionCollection) this.NewComponent("Welririx.CDR.TradeLicense.InspectionCollection");
				if(lInspColl != null)
				{
					DBOperativeCollection lDBOpCollMain = new DBOperativeCollection();
					DBOperativeCollection lDBOpCollSub = new DBOperativeCollection();
					if (lDBOpCollMain != null && lDBOpCollSub != null)
					{
						//Create DBOp 
						lDBOpCollMain.Add(new IDOperative("CDR.TradeLicense","TRADEINSP"));  
						// Single quotes are doubled inside the free-form condition, so the key O'K
						// becomes TRADEINSP.RESULT = 'O''K'.
						lDBOpCollSub.Add(new IDOpFreeForm("TRADEINSP.RESULT = '"+lKeys.Replace("'", "''")+ "'"));   
						// Each load replaces lResult, so the value returned comes from the last
						// key checked.
						lResult = lInspColl.Load(lDBOpCollMain,lDBOpCollSub);
					}
				}
				// The first key that is not free of inspections ends the loop and decides the
				// result.
				if (!lResult.IsNoDataFound)
					break;
			}
			return(lResult);
		}

		public Result	OnClearSearchCriteria()
		{
			Result lResult = Result.Success;
			// Matching keys are gathered first and set afterwards, so no value is written while
			// the enumerator is live. Clearing stops at the first failed SetControlValue.
			System.Collections.IDictionaryEnumerator myEnumerator = this.VContext.ControlValues.GetEnumerator();
			System.Collections.ArrayList lKeyList = new System.Collections.ArrayList();
			while ( myEnumerator.MoveNext() )
			{
				if(myEnumerator.Key.ToString().EndsWith("ebResultCode") || myEnumerator.Key.ToString().EndsWith("ebCodeDesc"))
				{
					lKeyList.Add(myEnumerator.Key.ToString());
				}
			}
			foreach(object item in lKeyList)
			{
				if(((string)item).Length>0)
				{
					lResult = this.SetControlValue((string)item,"");
				}
				if(!lResult.IsSuccess)
				{
					break;
				}
			}
			return(lResult);
		}

		public Result	OnInspectionResultSearch()
		{
			Result lResult = Result.Success;

			// Reloads the grid from the criteria held in the registered InspectionResult
			// component.
			IInspectionResult lResCode = (IInspectionResult) CompList.GetByID("InspectionResult");
			if(lResCode!=null)
			{
				lResult = LoadFilterCode(lResCode);
			}
			return(lResult);
		}

		/// <summary>
		/// The modal closes with the grid state only when at least one row is selected; otherwise
		/// nothing happens and success is returned.
		/// </summary>
		public Result OnInspectionResultSelect()
		{
			Result lResult = Result.Success;

			string gridId = "gInspResult";
			if (gridId != null)
			{
				GridState gridState = this.GetControlValue(gridId) as GridState; 
				if (gridState != null && gridState.SelectedRows.Count > 0) 
				{
					// do close dialog..	
					CloseModalView(gridState);
				}
			}
			return(lResult);
		}

		/// <summary>
		/// Closes the popup without passing a grid state back.
		/// </summary>
		public void OnInspectionResultClose()
		{
			CloseModalView();
		}

		/// <summary>
		/// Fills the result collection in one of two ways. With filter groups, it loads group links
		/// that match any group name plus the criteria and adds each linked result once. Without
		/// groups, it loads result codes straight from TRADEINSPRESULT.
		/// </summary>
		private Result LoadFilterCode(IInspectionResult objInsResult)
		{
			Result lResult = Result.Success;

			// load inspection results
			IInspectionResultCollection  resList = (IInspectionResultCollection)  CompList.GetByID("InspectionResults"); 
			IFilterGroupCollection lFilterGroupColl = (IFilterGroupCollection) CompList.GetByID(filterGroup);
			DBOperativeCollection lDBOpCollMain = new DBOperativeCollection();
			IInspectionResult lInspResult = null;
			if (lResult.IsSuccess && lFilterGroupColl!= null && resList != null && lResult.IsSuccess) 
			{
				// Cleared first so rows from the previous search are not mixed with the new ones.
				resList.Clear();

				// Get search conditions from Screen
				GridState resListGrid= (GridState) this.GetControlValueContaining("gInspResult");

				if(lFilterGroupColl.Count>0)
				{
					string link = "InspectionResultGroupLink";
					string prop = "InspectionResult";
					if (resList != null)
					{
						DBOperativeCollection lDBOpColl = new DBOperativeCollection();
						IInspectionResultGroupLinkCollection iLinkColl =(IInspectionResultGroupLinkCollection) this.NewComponent("Welririx.CDR.TradeLicense.InspectionResultGroupLinkCollection",CurrentUser);
						lDBOpColl = new DBOperativeCollection(); 
						foreach(IFilterGroup lFItem in lFilterGroupColl)
						{
							// Each filter group adds one name condition on the link's group. They
							// are nested with the Or concatenator.
							lDBOpColl.Add(new IDOperativeByCommonID("CDR.TradeLicense",link+".FilterGroup.Name",ComparisonOperator.Equal, lFItem.Name));

						}
						lDBOpCollMain.Add(new IDOpNestCollection(lDBOpColl,Concatinator.And,Concatinator.Or));

						// A code that is empty or a single space adds no condition, so every code
						// matches.
						if (objInsResult != null && objInsResult.Code.Length > 0 && !objInsResult.Code.Equals(" ") ) 
						{
							lDBOpCollMain.Add(new IDOperativeByCommonID("CDR.TradeLicense",link+"."+prop+".Code", ComparisonOperator.Includes, objInsResult.Code ));
						}
						
						if (objInsResult.Description != null && objInsResult.Description.Length > 0 && !objInsResult.Description.Equals(" ") )  
						{
							lDBOpCollMain.Add(new IDOperativeByCommonID("CDR.TradeLicense",link+"."+prop+ ".Description", ComparisonOperator.Includes, objInsResult.Description));
						}
						string keyEffectiveOnly = this.GetDecoratedName("ckEffectiveOnly");
					
						// When the checkbox name cannot be decorated, the date limits are applied
						// as if the box were checked.
						if (keyEffectiveOnly == null || (bool) GetControlValue(keyEffectiveOnly))
						{
							DBOperativeCollection lDBOpCollEffectiveOnly = new DBOperativeCollection(); 
							// Each date check pairs an empty-date test with a comparison to today,
							// nested with the Or concatenator. A blank effective or expire date
							// therefore does not exclude a code.
							lDBOpCollEffectiveOnly.Add(new IDOperativeByCommonID("CDR.TradeLicense",link+"."+prop+".EffectiveDate", ComparisonOperator.DBNk,"null"));   
							lDBOpCollEffectiveOnly.Add(new IDOperativeByCommonID("CDR.TradeLicense",link+"."+prop+".EffectiveDate", ComparisonOperator.LessThanOrEqual, ServerApplication.GetDateToday()));
							lDBOpCollMain.Add(new IDOpNestCollection(lDBOpCollEffectiveOnly, Concatinator.And, Concatinator.Or));
							DBOperativeCollection lDBOpCollExpireOnly = new DBOperativeCollection(); 
							lDBOpCollExpireOnly.Add(new IDOperativeByCommonID("CDR.TradeLicense",link+"."+prop+".ExpireDate", ComparisonOperator.DBNk,"null"));   
							lDBOpCollExpireOnly.Add(new IDOperativeByCommonID("CDR.TradeLicense",link+"."+prop+".ExpireDate", ComparisonOperator.Greater, ServerApplication.GetDateToday()));  
							lDBOpCollMain.Add(new IDOpNestCollection(lDBOpCollExpireOnly, Concatinator.And, Concatinator.Or));
						}

						//Retrieve inspectionResultGroupLinks
						lResult = iLinkColl.Load(lDBOpCollMain);

						//Retrieve associated inspection result
						foreach(IInspectionResultGroupLink lLink in iLinkColl)
						{
							// Each link gives only a code, so a fresh InspectionResult is loaded
							// by that key to get the full record.
							IInspectionResult lNewInspResult = (IInspectionResult) this.NewComponent("Welririx.CDR.TradeLicense.InspectionResult",CurrentUser);
							lNewInspResult.Code = lLink.InspectionResult.Code;
							lResult += lNewInspResult.LoadByKey();
							if(lResult.IsSuccess && !lResult.IsNoDataFound)
							{
								//Determines if the inspection result being obtained is unique
								resList.FindByKey(lNewInspResult.Code, ref lInspResult);
								if (lInspResult == null)
								{
									lResult = resList.Add(lNewInspResult);         
								}
							}
						}

					}
				}
				else
				{
					DBOperativeCollection lDBOpCollMainAlt = new DBOperativeCollection();
					lDBOpCollMainAlt.Add(new IDOperative("CDR.TradeLicense", "TRADEINSPRESULT"));      

					if (objInsResult != null && objInsResult.Code.Length > 0 && !objInsResult.Code.Equals(" ") ) 
					{
						lDBOpCollMain.Add(new IDOperativeByCommonID("CDR.TradeLicense", "InspectionResult.Code", ComparisonOperator.Includes, objInsResult.Code ));
					}
						
					if (objInsResult.Description != null && objInsResult.Description.Length > 0 && !objInsResult.Description.Equals(" ") )  
					{
						lDBOpCollMain.Add(new IDOperativeByCommonID("CDR.TradeLicense", "InspectionResult.Description", ComparisonOperator.Includes, objInsResult.Description));
					}
					// This branch compares against the current date and time, while the linked
					// branch compares against today's date.
					string keyEffectiveOnly = this.GetDecoratedName("ckEffectiveOnly");
					
					if (keyEffectiveOnly == null || (bool) GetControlValue(keyEffectiveOnly))
					{
						DBOperativeCollection lDBOpCollEffectiveOnly = new DBOperativeCollection(); 
						lDBOpCollEffectiveOnly.Add(new IDOperativeByCommonID("CDR.TradeLicense", "InspectionResult.EffectiveDate", ComparisonOperator.DBNk,"null"));   
						lDBOpCollEffectiveOnly.Add(new IDOperativeByCommonID("CDR.TradeLicense", "InspectionResult.EffectiveDate", ComparisonOperator.LessThanOrEqual, ServerApplication.GetDateNow()));
						lDBOpCollMain.Add(new IDOpNestCollection(lDBOpCollEffectiveOnly, Concatinator.And, Concatinator.Or));
						DBOperativeCollection lDBOpCollExpireOnly = new DBOperativeCollection(); 
						lDBOpCollExpireOnly.Add(new IDOperativeByCommonID("CDR.TradeLicense", "InspectionResult.ExpireDate", ComparisonOperator.DBNk,"null"));   
						lDBOpCollExpireOnly.Add(new IDOperativeByCommonID("CDR.TradeLicense", "InspectionResult.ExpireDate", ComparisonOperator.Greater, ServerApplication.GetDateNow()));  
						lDBOpCollMain.Add(new IDOpNestCollection(lDBOpCollExpireOnly, Concatinator.And, Concatinator.Or));
					}
					DBOperativeCollection lDBOpColResult = new DBOperativeCollection();
					// Passed as the third collection to Load, naming InspectionResult.Code.
					lDBOpColResult.Add(new IDOperativeByCommonID("CDR.TradeLicense","InspectionResult.Code"));
					lResult = resList.Load(lDBOpCollMainAlt,lDBOpCollMain,lDBOpColResult);
				}
				// The grid is refreshed in both branches so it shows the reloaded collection.
				if(resListGrid != null)
				{
					resListGrid.Refresh(true);
				}
			}
			return(lResult);
		}
	}
}
