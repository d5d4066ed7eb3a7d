using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>
    /// Adds or changes a code violation of an inspection: the violated code is picked from the codes
    /// of the inspection type, with the violation's date, status, status date, location and comments.
    /// It closes with true when it saved.
    /// </summary>
    public class TradeInspCodeViolationApplet : SearchApplet
    {
        #region Constants

        private const string m_CodeV = "InspectionCodeViolation";

        #endregion

        #region Lifecycle

        /// <summary>The violation (kept when the page's first load sets the defaults again).</summary>
        protected override Result SetDefaultValues()
        {
            Result result = base.SetDefaultValues();
            if (CompList.GetByID(m_CodeV) == null) result += CompList.Add("Welririx.CDR.TradeLicense.InspectionCodeViolation", m_CodeV);
            return result;
        }

        /// <summary>Opens for "Add" (a new violation of the inspection) or "Update" (the violation of that key).</summary>
        public Result InitView(int key, int inspectionKey, string mode)
        {
            InspectionCodeViolation cv = CompList.GetById<InspectionCodeViolation>(m_CodeV);
            if (mode == "Update")
            {
                cv.InspectionCodeViolationKey = key;
                cv.LoadByKey();
            }
            else
            {
                cv.InspectionKey = inspectionKey;
                cv.ViolationDateTime = cv.StatusDateTime = ServerApplication.GetDateNow();
            }
            Inspection insp = new Inspection { InspectionKey = inspectionKey };
            insp.LoadByKey();
            DBOperativeCollection ops = new DBOperativeCollection();
            ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", "CodeViolation.ViolationType.InspectionType", ComparisonOperator.Equal, insp.InspectionType.InspectionTypeKey));
            return InitView(false, true, PagePath + "/TradeInspRecordCodeViolations.aspx", ops);
        }

        /// <summary>Opens the lookup of the codes of the inspection type (in effect, unless unticked); the chosen row's key is the code.</summary>
        public Result InitView(int inspectionTypeKey)
        {
            DBOperativeCollection ops = new DBOperativeCollection();
            ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", "CodeViolation.ViolationType.InspectionType", ComparisonOperator.Equal, inspectionTypeKey));
            return InitView(true, true, PagePath + "/TradeCodeViolationPopup.ascx", ops);
        }

        #endregion

        #region Actions

        /// <summary>Searches the codes; "In effect only" keeps the codes in effect today.</summary>
        public override Result PerformSearch()
        {
            DBOperativeCollection ops = new DBOperativeCollection();
            CheckBox effective = FindControl<CheckBox>("ckEffectiveOnly");
            if (effective != null && effective.Checked)
            {
                DateTime today = ServerApplication.GetDateToday();
                ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", "CodeViolation.EffectiveDate", ComparisonOperator.LessOrEqual, today));
                DBOperativeCollection expiry = new DBOperativeCollection();
                expiry.Add(new IDOperativeByCommonID("CDR.TradeLicense", "CodeViolation.ExpireDate"));
                expiry.Add(new IDOperativeByCommonID("CDR.TradeLicense", "CodeViolation.ExpireDate", ComparisonOperator.GreaterThan, today));
                ops.Add(new IDOpNestCollection(expiry, Concatinator.Or, Concatinator.NONE));
            }
            return PerformSearchAddingWhereOps(ops);
        }

        /// <summary>Saves the violation with the code selected in the list (or its code so far).</summary>
        public Result OnCodeViolationSave()
        {
            Result result = Result.Success;
            if (!ValidatePageControls()) return result;
            InspectionCodeViolation cv = CompList.GetById<InspectionCodeViolation>(m_CodeV);
            GridState codes = GetControlValueContaining<GridState>("gdSearch");
            if (codes != null && codes.SelectedKey != null) cv.CodeViolation.PrimaryKey = codes.SelectedKey;
            if (Converter.CastToInt(cv.CodeViolation.PrimaryKey) <= 1) return OpenMessageBox(LoadLocalString("SelectCodeViolation"));
            result += cv.Update();
            if (result.IsSuccess) result += CloseView(true);
            return result;
        }

        /// <summary>Closes without saving.</summary>
        public Result OnCodeViolationCancel()
        {
            return CloseView(false);
        }

        #endregion
    }
}
