using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.CDR.TradeLicense
{
    #region Interfaces

    /// <summary>What every inspection has.</summary>
    public interface IInspectionBase
    {
        int InspectionKey { get; set; }
        IInspectionTypeBase InspectionType { get; }
        ITradeLicenseBase TradeLicense { get; }
    }

    /// <summary>An inspection of a trade licence.</summary>
    public partial interface IInspection : IInspectionBase, IComponent
    {
        new ITradeLicense TradeLicense { get; set; }
        new IInspectionType InspectionType { get; set; }
        IInspectionResult InspectionResult { get; set; }
        IEmployee AssignedTo { get; set; }
        IEmployee InspectedBy { get; set; }
        IEmployee ResultBy { get; set; }
        IEmployee ScheduledBy { get; set; }
        string Comments { get; set; }
        string InspectionStatus { get; set; }
        string TimePreference { get; set; }
        decimal InspectionHours { get; set; }
        int OdometerStart { get; set; }
        int OdometerStop { get; set; }
        int SameTripInspection { get; set; }
        bool IsAssigned { get; set; }
        DateTime ScheduledDateTime { get; set; }
        DateTime StartDateTime { get; set; }
        DateTime CompletedDateTime { get; set; }
        DateTime ResultDateTime { get; set; }
        DateTime LastModifiedDateTime { get; set; }
        bool IsPartial { get; }
        IInspectionCodeViolationCollection InspectionCodeViolations { get; }
        ILogCollection Logs { get; }
        IInspectionDetailCollection InspectionDetails { get; }
        IComponent InspectionAttachments { get; }
        object GetOriginalDataValue(string property);
        Result CheckScheduleCondition();
        Result CheckIn();
        Result RecordInspectionResult(IInspection reInspection, IInspectionCodeViolation codeViolation);
        Result Clear();
        Result Update();
    }

    /// <summary>A code violation found by an inspection.</summary>
    public interface IInspectionCodeViolation : IComponent
    {
        int InspectionCodeViolationKey { get; set; }
        ICodeViolation CodeViolation { get; }
        ICodeViolationStatus ViolationStatus { get; }
        string Comments { get; set; }
        string Location { get; set; }
        DateTime ViolationDateTime { get; set; }
        DateTime StatusDateTime { get; set; }
    }

    /// <summary>The code violations of one inspection.</summary>
    public interface IInspectionCodeViolationCollection : IComponent, IEnumerable
    {
        int Count { get; }
        /// <summary>Names the inspection whose violations these are.</summary>
        int Inspection { set; }
        Result Add(IInspectionCodeViolation v);
        Result Clear();
        Result ManageBulkUpdateCodeViolation();
    }

    #endregion

    /// <summary>
    /// An inspection of a trade licence (APTRADEINSP); an inspection with no result recorded has a
    /// blank result code.
    /// </summary>
    public partial class Inspection : Component, IInspection
    {
        private InspectionCodeViolationCollection m_codeViolations;
        private LogCollection m_logs;
        private InspectionDetailCollection m_details;
        private InspectionItemCollection<InspectionAttachment> m_attachments;

        #region Properties

        public int InspectionKey { get; set; }
        public ITradeLicense TradeLicense { get; set; }
        public IInspectionType InspectionType { get; set; }
        IInspectionTypeBase IInspectionBase.InspectionType { get { return InspectionType; } }
        ITradeLicenseBase IInspectionBase.TradeLicense { get { return TradeLicense; } }
        public IInspectionResult InspectionResult { get; set; }
        public IEmployee AssignedTo { get; set; }
        public IEmployee InspectedBy { get; set; }
        public IEmployee ResultBy { get; set; }
        public IEmployee ScheduledBy { get; set; }
        public string Location { get; set; }
        public string Priority { get; set; }
        public string Comments { get; set; }
        public string InspectionStatus { get; set; }
        public string TimePreference { get; set; }
        public string MobileEmployee { get; set; }
        public decimal InspectionHours { get; set; }
        public int OdometerStart { get; set; }
        public int OdometerStop { get; set; }
        public int SameTripInspection { get; set; }
        public bool IsAssigned { get; set; }
        public DateTime CallDateTime { get; set; }
        public DateTime ScheduledDateTime { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime CompletedDateTime { get; set; }
        public DateTime ResultDateTime { get; set; }
        public DateTime LastModifiedDateTime { get; set; }
        public DateTime MobileDateTime { get; set; }

        /// <summary>A result is recorded but the inspection is not completed.</summary>
        public bool IsPartial
        {
            get { return !string.IsNullOrWhiteSpace(InspectionResult.Code) && CompletedDateTime == NullDefault.DateTimeDefault; }
        }

        /// <summary>The inspection's code violations (loaded by their Load).</summary>
        public IInspectionCodeViolationCollection InspectionCodeViolations
        {
            get { return m_codeViolations ?? (m_codeViolations = new InspectionCodeViolationCollection(this)); }
        }

        /// <summary>The inspection's log entries (loaded by their Load).</summary>
        public ILogCollection Logs { get { return m_logs ?? (m_logs = new LogCollection(this)); } }

        /// <summary>The inspection's details (loaded by their Load).</summary>
        public IInspectionDetailCollection InspectionDetails { get { return m_details ?? (m_details = new InspectionDetailCollection(this)); } }

        /// <summary>The files attached to the inspection (loaded by their Load).</summary>
        public IComponent InspectionAttachments
        {
            get { return m_attachments ?? (m_attachments = new InspectionItemCollection<InspectionAttachment>(this, "InspectionAttachment.InspectionKey")); }
        }

        #endregion

        #region Methods

        /// <summary>Reads the inspection; its collections read their rows again when next used.</summary>
        public override Result LoadByKey()
        {
            m_codeViolations?.Reset();
            m_logs?.Reset();
            return base.LoadByKey();
        }

        /// <summary>Saves the inspection, and its licence when a value of the licence was changed with it (the viewer's License tab).</summary>
        public override Result Update()
        {
            Result result = base.Update();
            TradeLicense license = TradeLicense as TradeLicense;
            if (result.IsSuccess && license != null && license.IsChanged) result += license.Update();
            return result;
        }

        /// <summary>
        /// The schedule condition of the inspection type (a formula on the licence and this
        /// inspection) must allow the scheduled date.
        /// </summary>
        public Result CheckScheduleCondition()
        {
            if (InspectionType.InspectionTypeKey <= 1 || InspectionType.ScheduleConditionFormula.HandlerKey <= 1) return Result.Success;
            object allowed = null;
            Result result = ServerApplication.InvokeSpecificEvent(InspectionType.ScheduleConditionFormula.HandlerKey, UserInfo, ref allowed, TradeLicense, this);
            if (result.IsSuccess && allowed is bool && !(bool)allowed)
            {
                string msg = "";
                ServerApplication.Strings.LoadLocalString(ref msg, this, "NotSchedule");
                result = new Result(this, 4748010, ResultSeverity.Error, msg);
            }
            return result;
        }

        /// <summary>Brings the inspection back from the mobile device it was taken out on.</summary>
        public Result CheckIn()
        {
            MobileEmployee = NullDefault.StringDefault;
            MobileDateTime = NullDefault.DateTimeDefault;
            return Update();
        }

        /// <summary>
        /// Saves the recorded result, then the re-inspection on the same licence and type (unless a
        /// compliance result asks for none); for a
        /// compliance result, the violation's status closes the open violations, otherwise the
        /// code violation is saved when it has any content.
        /// </summary>
        public Result RecordInspectionResult(IInspection reInspection, IInspectionCodeViolation codeViolation)
        {
            Result result = Result.Success;
            if (!string.IsNullOrWhiteSpace(InspectionResult.Code) && ResultDateTime == NullDefault.DateTimeDefault)
                ResultDateTime = ServerApplication.GetDateNow();
            result += Update();
            if (reInspection != null && (InspectionResult.ResultAction != TradeInspectionResultAction.Comply || (InspectionResult.CheckForPartial && IsPartial)))
            {
                reInspection.TradeLicense = TradeLicense;
                reInspection.InspectionType = InspectionType;
                reInspection.ScheduledBy.EmployeeID = ResultBy.EmployeeID;
                result += reInspection.Update();
            }
            InspectionCodeViolation cv = codeViolation as InspectionCodeViolation;
            if (cv != null && InspectionResult.ResultAction == TradeInspectionResultAction.Comply && !string.IsNullOrWhiteSpace(cv.ViolationStatus.Code))
                result += CloseOpenCodeViolations(cv);
            else if (cv != null && (!string.IsNullOrWhiteSpace(cv.Comments) || !string.IsNullOrWhiteSpace(cv.Location)))
            {
                cv.InspectionKey = InspectionKey;
                result += cv.Update();
            }
            return result;
        }

        #endregion
    }

    /// <summary>A code violation found by an inspection (APTRADEINSPCV).</summary>
    public partial class InspectionCodeViolation : Component, IInspectionCodeViolation
    {
        public int InspectionCodeViolationKey { get; set; }
        public int InspectionKey { get; set; }
        public ICodeViolation CodeViolation { get; set; }
        public ICodeViolationStatus ViolationStatus { get; set; }
        public string Comments { get; set; }
        public string Location { get; set; }
        public DateTime ViolationDateTime { get; set; }
        public DateTime StatusDateTime { get; set; }
    }

    /// <summary>The code violations of one inspection.</summary>
    public class InspectionCodeViolationCollection : InspectionItemCollection<IInspectionCodeViolation>, IInspectionCodeViolationCollection
    {
        /// <summary>A collection of violations of any inspections, saved together.</summary>
        public InspectionCodeViolationCollection() : this(null) { }

        public InspectionCodeViolationCollection(Inspection owner) : base(owner, "InspectionCodeViolation.InspectionKey") { }

        public Result Add(IInspectionCodeViolation v) { return Add((IComponent)v); }

        /// <summary>Saves every violation of the collection.</summary>
        public Result ManageBulkUpdateCodeViolation()
        {
            Result result = Result.Success;
            foreach (IInspectionCodeViolation v in this) result += ((Component)v).Update();
            return result;
        }
    }
}
