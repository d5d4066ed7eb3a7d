using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.TradeLicense
{
    #region Interfaces

    /// <summary>What every trade licence has.</summary>
    public interface ITradeLicenseBase
    {
        int TradeLicenseKey { get; set; }
        ITradeStatus TradeStatus { get; }
    }

    /// <summary>A trade licence.</summary>
    public partial interface ITradeLicense : ITradeLicenseBase, IComponent
    {
        string LicenseNumber { get; set; }
        ILicenseType LicenseType { get; }
        DateTime? GracePeriodExpireDate { get; }
        ILicenseDetailCollection Details { get; }
        LicenseInspectionCollection Inspections { get; }
        IProcessState ProcessState { get; }
        void LoadByID();
        Result AddInspection(IInspection i);
        Result DeleteInspection(IInspection i);
        Result ProcessNextState();
    }

    /// <summary>The status of a trade licence.</summary>
    public interface ITradeStatus
    {
        string Code { get; }
    }

    /// <summary>A type of trade licence.</summary>
    public interface ILicenseTypeBase
    {
        int LicenseTypeKey { get; set; }
    }

    /// <summary>A type of trade licence, with its code.</summary>
    public interface ILicenseType : ILicenseTypeBase, IComponent
    {
        string LicenseType { get; }
    }

    #endregion

    /// <summary>A trade licence (APTRADELIC).</summary>
    public partial class TradeLicense : Component, ITradeLicense
    {
        #region Properties

        public int TradeLicenseKey { get; set; }
        public string LicenseNumber { get; set; }
        public string BusinessName { get; set; }
        public string Address { get; set; }
        public string GroupName { get; set; }
        public ILicenseType LicenseType { get; set; }
        public ITradeStatus TradeStatus { get; set; }
        public DateTime? GracePeriodExpireDate { get; set; }
        public string WorkType { get; set; }
        public string OccupancyType { get; set; }
        public int NoOfPlans { get; set; }
        public int NoOfPages { get; set; }
        public decimal DeclaredValuation { get; set; }
        public decimal CalculatedValuation { get; set; }
        /// <summary>The milestone the licence is at (read from its row).</summary>
        public IProcessState ProcessState { get; set; }

        private LicenseDetailCollection m_details;
        private LicenseInspectionCollection m_inspections;

        /// <summary>The licence's details (loaded by their Load).</summary>
        public ILicenseDetailCollection Details { get { return m_details ?? (m_details = new LicenseDetailCollection(this)); } }

        /// <summary>The licence's inspections (loaded by their Load).</summary>
        public LicenseInspectionCollection Inspections { get { return m_inspections ?? (m_inspections = new LicenseInspectionCollection(this)); } }

        /// <summary>True when a stored licence has a value that differs from its row (read once).</summary>
        public bool IsChanged
        {
            get
            {
                if (TradeLicenseKey <= 1) return false;
                TradeLicense stored = new TradeLicense { TradeLicenseKey = TradeLicenseKey };
                stored.LoadByKey();
                return Entry.Fields.Select(f => GetType().GetProperty(f.Name)).Any(p => p != null && !Equals(p.GetValue(this, null), p.GetValue(stored, null)));
            }
        }

        #endregion

        #region Methods

        /// <summary>Reads the licence by its number.</summary>
        public void LoadByID()
        {
            string number = LicenseNumber;
            Clear();
            LicenseNumber = number;
            if (!string.IsNullOrWhiteSpace(number)) Load();
        }

        /// <summary>
        /// Saves a new inspection of this licence. Its type must be one of the licence type's
        /// inspection types (result 4748003 when it is not).
        /// </summary>
        public Result AddInspection(IInspection i)
        {
            if (TradeLicenseKey <= 0) LoadByID();
            if (TradeLicenseKey <= 0) return new Result(this, 4748001, ResultSeverity.Error, "No trade license " + LicenseNumber);
            i.TradeLicense = this;
            i.InspectionType.LicenseType.LicenseTypeKey = LicenseType.LicenseTypeKey;
            if (i.InspectionType.InspectionTypeKey <= 1) return new Result(this, 4748003, ResultSeverity.Error, "Invalid inspection type " + i.InspectionType.Code);
            i.IsAssigned = !string.IsNullOrWhiteSpace(i.AssignedTo.EmployeeID);
            if (!string.IsNullOrWhiteSpace(i.InspectionResult.Code) && i.ResultDateTime == NullDefault.DateTimeDefault)
                i.ResultDateTime = ServerApplication.GetDateNow();
            i.LastModifiedDateTime = ServerApplication.GetDateNow();
            return i.Update();
        }

        /// <summary>Moves the licence to the status that follows its current one, when there is one.</summary>
        public Result ProcessNextState()
        {
            TradeStatus status = (TradeStatus)TradeStatus;
            if (string.IsNullOrWhiteSpace(status.NextStatus)) return Result.Success;
            status.Code = status.NextStatus;
            status.LoadByKey();
            return Update();
        }

        /// <summary>Deletes an inspection of this licence.</summary>
        public Result DeleteInspection(IInspection i)
        {
            return ((Component)i).Delete();
        }

        #endregion
    }

    /// <summary>A licence status (TRADELICSTATUS).</summary>
    public class TradeStatus : Component, ITradeStatus
    {
        public string Code { get; set; }
        public string Description { get; set; }
        /// <summary>The status a recorded result moves the licence to.</summary>
        public string NextStatus { get; set; }
    }

    /// <summary>A licence type (LICENSETYPE).</summary>
    public class LicenseType : Component, ILicenseType
    {
        public int LicenseTypeKey { get; set; }

        /// <summary>The code; a type known only by its key is read first.</summary>
        string ILicenseType.LicenseType
        {
            get
            {
                if (string.IsNullOrEmpty(Code) && LicenseTypeKey > 0) LoadByKey();
                return Code;
            }
        }

        public string Code { get; set; }
        public string Description { get; set; }
    }
}
