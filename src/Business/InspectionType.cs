using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.TradeLicense
{
    #region Interfaces

    /// <summary>What every inspection type has.</summary>
    public interface IInspectionTypeBase
    {
        int InspectionTypeKey { get; set; }
    }

    /// <summary>A type of inspection, for one licence type.</summary>
    public interface IInspectionType : IInspectionTypeBase, IComponent
    {
        string Code { get; set; }
        string Description { get; }
        ILicenseType LicenseType { get; }
    }

    /// <summary>A result of an inspection.</summary>
    public interface IInspectionResult : IComponent
    {
        string Code { get; set; }
        string Description { get; set; }
    }

    #endregion

    /// <summary>An inspection type (INSPTYPE).</summary>
    public class InspectionType : Component, IInspectionType
    {
        public int InspectionTypeKey { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public ILicenseType LicenseType { get; set; }
        public DateTime EffectiveDate { get; set; }
        public DateTime ExpireDate { get; set; }
    }

    /// <summary>An inspection result code (INSPRESULT).</summary>
    public class InspectionResult : Component, IInspectionResult
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
