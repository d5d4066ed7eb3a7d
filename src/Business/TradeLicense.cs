using System;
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
    public interface ITradeLicense : ITradeLicenseBase, IComponent
    {
        string LicenseNumber { get; set; }
        ILicenseType LicenseType { get; }
        Result DeleteInspection(IInspection i);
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
    public class TradeLicense : Component, ITradeLicense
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

        #endregion

        #region Methods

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
    }

    /// <summary>A licence type (LICENSETYPE).</summary>
    public class LicenseType : Component, ILicenseType
    {
        public int LicenseTypeKey { get; set; }
        string ILicenseType.LicenseType { get { return Code; } }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
