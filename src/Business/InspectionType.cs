using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.ExpressionFormula;

namespace Welririx.CDR.TradeLicense
{
    #region Interfaces

    /// <summary>What every inspection type has.</summary>
    public interface IInspectionTypeBase
    {
        int InspectionTypeKey { get; set; }
        ILicenseTypeBase LicenseType { get; }
    }

    /// <summary>A type of inspection, for one licence type.</summary>
    public interface IInspectionType : IInspectionTypeBase, IComponent
    {
        string Code { get; set; }
        string Description { get; }
        new ILicenseType LicenseType { get; }
        IFormula ScheduleConditionFormula { get; }
        Result ValidateInspectionType();
    }

    /// <summary>A list of inspection types.</summary>
    public partial interface IInspectionTypeCollection : IComponent, IEnumerable
    {
        int Count { get; }
        Result Load(DBOperativeCollection ops);
    }

    /// <summary>What a result asks for next.</summary>
    public enum TradeInspectionResultAction
    {
        None, Comply, ReInspect, SingleScheduleComplianceInspection
    }

    /// <summary>A result of an inspection.</summary>
    public partial interface IInspectionResult : IComponent
    {
        string Code { get; set; }
        string Description { get; set; }
        bool CheckForPartial { get; }
        TradeInspectionResultAction ResultAction { get; }
        Result Clear();
    }

    #endregion

    /// <summary>
    /// An inspection type (INSPTYPE). A key that is set reads its row; a type known only by its
    /// code and licence type, or whose code was changed since, finds its row when its key is
    /// asked for.
    /// </summary>
    public class InspectionType : Component, IInspectionType
    {
        private int m_key;
        private string m_keyCode;
        private bool m_loading;

        #region Properties

        public int InspectionTypeKey
        {
            get
            {
                if (m_key > 0 && m_keyCode != null && m_keyCode != Code) m_key = 0;
                if (m_key <= 0 && !m_loading && !string.IsNullOrWhiteSpace(Code) && LicenseType != null && LicenseType.LicenseTypeKey > 0)
                    Read(() => Load());
                return m_key;
            }
            set
            {
                m_key = value;
                m_keyCode = null;
                if (value > 1 && !m_loading) Read(() => LoadByKey());
            }
        }

        public string Code { get; set; }
        public string Description { get; set; }
        public ILicenseType LicenseType { get; set; }
        ILicenseTypeBase IInspectionTypeBase.LicenseType { get { return LicenseType; } }
        public IFormula ScheduleConditionFormula { get; set; }
        public DateTime EffectiveDate { get; set; }
        public DateTime ExpireDate { get; set; }

        #endregion

        #region Methods

        /// <summary>Reads the row, then remembers the code the key belongs to.</summary>
        private void Read(Func<Result> read)
        {
            m_loading = true;
            try { read(); }
            finally { m_loading = false; }
            m_keyCode = m_key > 0 ? Code : null;
        }

        /// <summary>
        /// Finds the type by its code within its licence type: the type of that code, or else the
        /// first whose code begins with it.
        /// </summary>
        public override Result Load()
        {
            if (m_key > 0) return LoadByKey();
            InspectionTypeCollection types = new InspectionTypeCollection();
            DBOperativeCollection ops = new DBOperativeCollection();
            ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", "InspectionType.Code", ComparisonOperator.Begins, Code.Trim()));
            ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", "InspectionType.LicenseType", ComparisonOperator.Equal, LicenseType.LicenseTypeKey));
            types.Load(ops);
            InspectionType found = null;
            foreach (InspectionType t in types)
                if (found == null || string.Equals(t.Code, Code.Trim(), StringComparison.OrdinalIgnoreCase)) found = t;
            if (found == null) return Result.NoDataFound;
            m_key = found.InspectionTypeKey;
            return LoadByKey();
        }

        /// <summary>A type may be used only while it is in effect: from its effective date until its expiry date.</summary>
        public Result ValidateInspectionType()
        {
            DateTime today = ServerApplication.GetDateToday();
            if ((EffectiveDate != NullDefault.DateTimeDefault && EffectiveDate > today) || (ExpireDate != NullDefault.DateTimeDefault && ExpireDate <= today))
                return new Result(4748003, ResultSeverity.Error, "Inspection type " + Code + " is not in effect");
            return Result.Success;
        }

        #endregion
    }

    /// <summary>A list of inspection types.</summary>
    public partial class InspectionTypeCollection : ComponentCollection<IInspectionType>, IInspectionTypeCollection { }

    /// <summary>An inspection result code (INSPRESULT); what it asks for is read when first needed.</summary>
    public partial class InspectionResult : Component, IInspectionResult
    {
        private string m_loaded;
        private bool m_checkForPartial;
        private TradeInspectionResultAction m_action;

        public string Code { get; set; }
        public string Description { get; set; }
        public bool CheckForPartial { get { Ensure(); return m_checkForPartial; } set { m_checkForPartial = value; } }
        public TradeInspectionResultAction ResultAction { get { Ensure(); return m_action; } set { m_action = value; } }

        /// <summary>Reads the row of the code when the code was set since the last read.</summary>
        private void Ensure()
        {
            if (m_loaded == Code) return;
            m_loaded = Code;
            if (!string.IsNullOrWhiteSpace(Code) && !LoadByKey().IsSuccess) { m_checkForPartial = false; m_action = TradeInspectionResultAction.None; }
            m_loaded = Code;
        }
    }
}
