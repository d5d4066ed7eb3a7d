using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.CDR.TradeLicense
{
    #region Interfaces

    public partial interface IInspection
    {
        /// <summary>When set, saving the inspection saves the code violations added to it too.</summary>
        bool ProcessCollectionsRecursively { set; }
        int GetOpenCodeViolationCount();
        Result RecordInspectionResult();
        Result RecordInspectionResult(IInspection mainInspection, IInspectionCodeViolation compliance, IInspection reInspection, bool useReInspection, bool useCompliance);
    }

    public partial interface IInspectionResult
    {
        /// <summary>The status a compliance result closes the open code violations with; blank when the user gives it.</summary>
        ICodeViolationStatus AutoComplianceCodeViolationStatus { get; }
    }

    public partial interface ITradeLicense
    {
        Result GetAssignedInspector(IInspection i, ref IEmployee inspector);
    }

    public partial interface IInspectionTypeCollection
    {
        void Add(IInspectionType t);
        void Clear();
        void FindByKey(int key, ref IInspectionType t);
    }

    /// <summary>A named group of filter codes.</summary>
    public interface IFilterGroup : IComponent
    {
        int FilterGroupKey { get; }
        string Name { get; }
        bool ShowAllCode { get; }
    }

    /// <summary>A list of filter groups.</summary>
    public interface IFilterGroupCollection : IComponent, IEnumerable
    {
        int Count { get; }
        Result Add(IFilterGroup g);
        Result Clear();
        void FindByKey(int key, ref IFilterGroup g);
        Result Load(DBOperativeCollection ops);
    }

    /// <summary>A result code's membership of a filter group.</summary>
    public interface IInspectionResultGroupLink : IComponent
    {
        IInspectionResult InspectionResult { get; }
    }

    /// <summary>A list of result code group links.</summary>
    public interface IInspectionResultGroupLinkCollection : IComponent, IEnumerable
    {
        Result Load(DBOperativeCollection ops);
    }

    /// <summary>A list of result codes.</summary>
    public interface IInspectionResultCollection : IComponent, IEnumerable
    {
        Result Add(IInspectionResult r);
        void Clear();
        void FindByKey(string code, ref IInspectionResult r);
        Result Load(DBOperativeCollection source, DBOperativeCollection wheres, DBOperativeCollection order);
    }

    /// <summary>A list of inspections.</summary>
    public interface IInspectionCollection : IComponent, IEnumerable
    {
        int Count { get; }
        void Add(IInspection i);
        void Clear();
        Result Load(DBOperativeCollection ops);
        Result Load(DBOperativeCollection source, DBOperativeCollection wheres);
    }

    #endregion

    #region Inspection

    public partial class Inspection
    {
        public bool ProcessCollectionsRecursively { get; set; }

        /// <summary>The number of the inspection's code violations that have no status yet.</summary>
        public int GetOpenCodeViolationCount()
        {
            DBOperativeCollection ops = new DBOperativeCollection(), open = new DBOperativeCollection();
            ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", "InspectionCodeViolation.InspectionKey", ComparisonOperator.Equal, InspectionKey));
            open.Add(new IDOperativeByCommonID("CDR.TradeLicense", "InspectionCodeViolation.ViolationStatus", ComparisonOperator.IS_EMPTY));
            open.Add(new IDOperativeByCommonID("CDR.TradeLicense", "InspectionCodeViolation.ViolationStatus", ComparisonOperator.Equal, ""));
            ops.Add(new IDOpNestCollection(open, Concatinator.OR, Concatinator.AND));
            return new SqlQuery("InspectionCodeViolation").Select(new[] { "InspectionCodeViolation.InspectionCodeViolationKey" }, ops, 0).Rows.Count;
        }

        /// <summary>Gives the open code violations the status (and status date) of the compliance information.</summary>
        internal Result CloseOpenCodeViolations(IInspectionCodeViolation compliance)
        {
            Result result = Result.Success;
            ((InspectionCodeViolationCollection)InspectionCodeViolations).Reset();
            foreach (InspectionCodeViolation v in InspectionCodeViolations)
                if (string.IsNullOrWhiteSpace(v.ViolationStatus.Code))
                {
                    v.ViolationStatus.Code = compliance.ViolationStatus.Code;
                    v.StatusDateTime = compliance.StatusDateTime == NullDefault.DateTimeDefault ? ServerApplication.GetDateNow() : compliance.StatusDateTime;
                    result += v.Update();
                }
            return result;
        }

        /// <summary>Saves the recorded result alone.</summary>
        public Result RecordInspectionResult()
        {
            return RecordInspectionResult(null, null);
        }

        /// <summary>
        /// Records on this inspection the result entered once for a group (the main inspection):
        /// the result fields, the code violations added to the main inspection, and, when asked
        /// for, the re-inspection of the dialog (for a result that asks for one) and the
        /// compliance status of the dialog; without a dialog, a compliance result with an
        /// automatic status closes the open violations with that status.
        /// </summary>
        public Result RecordInspectionResult(IInspection mainInspection, IInspectionCodeViolation compliance, IInspection reInspection, bool useReInspection, bool useCompliance)
        {
            Inspection main = (Inspection)mainInspection;
            InspectionResult.Code = main.InspectionResult.Code;
            InspectedBy.EmployeeID = main.InspectedBy.EmployeeID;
            StartDateTime = main.StartDateTime;
            CompletedDateTime = main.CompletedDateTime;
            ResultDateTime = main.ResultDateTime;
            InspectionHours = main.InspectionHours;
            OdometerStart = main.OdometerStart;
            OdometerStop = main.OdometerStop;
            SameTripInspection = main.SameTripInspection;
            LastModifiedDateTime = ServerApplication.GetDateNow();
            if (!useCompliance && InspectionResult.ResultAction == TradeInspectionResultAction.Comply && !string.IsNullOrWhiteSpace(InspectionResult.AutoComplianceCodeViolationStatus.Code))
            {
                compliance = new InspectionCodeViolation();
                compliance.ViolationStatus.Code = InspectionResult.AutoComplianceCodeViolationStatus.Code;
                useCompliance = true;
            }
            Result result = RecordInspectionResult(null, useCompliance ? compliance : null);
            if (ProcessCollectionsRecursively)
                foreach (InspectionCodeViolation v in main.InspectionCodeViolations)
                    result += v.CopyTo(InspectionKey).Update();
            if (useReInspection && reInspection != null && (InspectionResult.ResultAction == TradeInspectionResultAction.ReInspect || (InspectionResult.CheckForPartial && IsPartial)))
            {
                Inspection re = new Inspection { ScheduledDateTime = reInspection.ScheduledDateTime, TimePreference = reInspection.TimePreference, Comments = reInspection.Comments, IsAssigned = reInspection.IsAssigned };
                re.AssignedTo.EmployeeID = reInspection.AssignedTo.EmployeeID;
                re.TradeLicense = TradeLicense;
                re.InspectionType = InspectionType;
                re.ScheduledBy.EmployeeID = ResultBy.EmployeeID;
                result += re.Update();
            }
            return result;
        }
    }

    #endregion

    public partial class InspectionCodeViolation
    {
        /// <summary>A new violation like this one, of the given inspection, with the key of the code that its code text names.</summary>
        internal InspectionCodeViolation CopyTo(int inspectionKey)
        {
            InspectionCodeViolation c = (InspectionCodeViolation)MemberwiseClone();
            c.InspectionCodeViolationKey = 0;
            c.InspectionKey = inspectionKey;
            CodeViolation code = new CodeViolation { Code = CodeViolation.Code };
            if (!code.Load().IsNoDataFound) c.CodeViolation = code;
            return c;
        }

        /// <summary>Saves the violation; a blank status is saved as the platform's blank code (one space), which marks it open.</summary>
        public override Result Update()
        {
            if (string.IsNullOrWhiteSpace(ViolationStatus.Code)) ViolationStatus.Code = " ";
            return base.Update();
        }
    }

    #region Trade licence and type list

    public partial class TradeLicense
    {
        /// <summary>The inspector of the inspection (a copy): the one it is assigned to, or else the one who inspected it.</summary>
        public Result GetAssignedInspector(IInspection i, ref IEmployee inspector)
        {
            foreach (IEmployee e in new[] { i.AssignedTo, i.InspectedBy })
                if (e != null && !string.IsNullOrWhiteSpace(e.EmployeeID) && e.IsInspector)
                {
                    inspector = new Employee { EmployeeID = e.EmployeeID };
                    return Result.Success;
                }
            return Result.NoDataFound;
        }
    }

    public partial class InspectionTypeCollection
    {
        public void FindByKey(int key, ref IInspectionType t) { t = Find(key); }
    }

    #endregion

    #region Filter groups and result codes

    /// <summary>A filter group (FILTERGROUP).</summary>
    public class FilterGroup : Component, IFilterGroup
    {
        public int FilterGroupKey { get; set; }
        public string Name { get; set; }
        public CDRFilterCodeGroupType GroupType { get; set; }
        public bool ShowAllCode { get; set; }
    }

    /// <summary>
    /// Filter groups. The inspection types of a group are its links (FILTERGROUPINSPTYPE), so a
    /// condition on "FilterGroup.InspectionTypeLinks.InspectionType" selects the groups linked
    /// to that type.
    /// </summary>
    public class FilterGroupCollection : ComponentCollection<IFilterGroup>, IFilterGroupCollection
    {
        public Result Add(IFilterGroup g)
        {
            base.Add(g);
            return Result.Success;
        }

        public new Result Clear()
        {
            base.Clear();
            return Result.Success;
        }

        public void FindByKey(int key, ref IFilterGroup g) { g = Find(key); }

        /// <summary>Reads the groups whose links match the conditions, each once.</summary>
        public new Result Load(DBOperativeCollection ops)
        {
            base.Clear();
            foreach (IDOperativeByCommonID op in ops.OfType<IDOperativeByCommonID>())
                op.QualifiedCommonID = op.QualifiedCommonID.StartsWith("FilterGroup.InspectionTypeLinks.")
                    ? "FilterGroupLink." + op.QualifiedCommonID.Substring(32) : "FilterGroupLink." + op.QualifiedCommonID;
            DataTable t = new SqlQuery("FilterGroupLink").Select(new[] { "FilterGroupLink.FilterGroup" }, ops, 0);
            foreach (int key in t.Rows.Cast<DataRow>().Select(r => Converter.CastToInt(r[0])).Distinct())
            {
                FilterGroup g = new FilterGroup { FilterGroupKey = key };
                if (g.LoadByKey().IsSuccess) base.Add(g);
            }
            return Count > 0 ? Result.Success : Result.NoDataFound;
        }
    }

    /// <summary>A result code in a filter group (INSPRESULTGROUPLINK).</summary>
    public class InspectionResultGroupLink : Component, IInspectionResultGroupLink
    {
        public int LinkKey { get; set; }
        public IFilterGroup FilterGroup { get; set; }
        public IInspectionResult InspectionResult { get; set; }
    }

    /// <summary>Result code group links.</summary>
    public class InspectionResultGroupLinkCollection : ComponentCollection<IInspectionResultGroupLink>, IInspectionResultGroupLinkCollection { }

    /// <summary>Result codes, in code order.</summary>
    public class InspectionResultCollection : ComponentCollection<IInspectionResult>, IInspectionResultCollection
    {
        public Result Add(IInspectionResult r)
        {
            base.Add(r);
            return Result.Success;
        }

        public void FindByKey(string code, ref IInspectionResult r) { r = Find(code); }

        /// <summary>Reads the codes that match the conditions; the source names the result codes and the order is by code.</summary>
        public Result Load(DBOperativeCollection source, DBOperativeCollection wheres, DBOperativeCollection order) { return Load(wheres); }

        /// <summary>Reads its codes again; a code deleted since drops out.</summary>
        public new Result Load()
        {
            List<IInspectionResult> codes = this.Cast<IInspectionResult>().Where(r => !r.LoadByKey().IsNoDataFound).ToList();
            Clear();
            codes.ForEach(r => Add(r));
            return Count > 0 ? Result.Success : Result.NoDataFound;
        }
    }

    public partial class InspectionResult
    {
        public DateTime EffectiveDate { get; set; }
        public DateTime ExpireDate { get; set; }
        public ICodeViolationStatus AutoComplianceCodeViolationStatus { get; set; }
    }

    #endregion

    /// <summary>A list of inspections.</summary>
    public class InspectionCollection : ComponentCollection<IInspection>, IInspectionCollection
    {
        /// <summary>Reads the inspections of the source (a view named by an IDOperative) that meet the free-form conditions.</summary>
        public Result Load(DBOperativeCollection source, DBOperativeCollection wheres)
        {
            Clear();
            string sql = "SELECT APTRADEINSPKEY FROM " + ((IDOperative)source[0]).Name + " WHERE " + string.Join(" AND ", wheres.OfType<IDOpFreeForm>().Select(f => "(" + f.Text + ")"));
            foreach (DataRow r in Db.Select(sql).Rows)
            {
                Inspection i = new Inspection { InspectionKey = Converter.CastToInt(r[0]) };
                if (i.LoadByKey().IsSuccess) Add(i);
            }
            return Count > 0 ? Result.Success : Result.NoDataFound;
        }
    }
}
