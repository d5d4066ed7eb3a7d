using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR
{
    /// <summary>The product families of the permitting application.</summary>
    public enum CDRProductFamily
    {
        TradeLicense
    }

    /// <summary>The groups of filter codes: which codes may be used where.</summary>
    public enum CDRFilterCodeGroupType
    {
        Inspection, InspectionType, RESULTBY, ResultCode
    }

    /// <summary>How the sites of applications are given: by address, or by parcel.</summary>
    public enum ApplicationSiteOption
    {
        Address, Parcel
    }

    /// <summary>The set-up of a product family's screens (TEMPLATESETUP); its key is the family.</summary>
    public interface ITemplateSetup : IComponent
    {
        ApplicationSiteOption PropertyOption { get; }
    }

    /// <summary>The set-up of a product family's screens (TEMPLATESETUP).</summary>
    public class TemplateSetup : Component, ITemplateSetup
    {
        public CDRProductFamily Family { get; set; }
        public ApplicationSiteOption PropertyOption { get; set; }
    }

    /// <summary>Checks shared by the permitting products.</summary>
    public static class CDRUtils
    {
        /// <summary>True when the code is in the filter list of that group for the type (FILTERCODE).</summary>
        public static bool ValidateFilterCode(CDRProductFamily family, CDRFilterCodeGroupType groupType, int typeKey, string code, IAccessUser user)
        {
            DBOperativeCollection ops = new DBOperativeCollection();
            ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", "FilterCode.Family", ComparisonOperator.Equal, family));
            ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", "FilterCode.GroupType", ComparisonOperator.Equal, groupType));
            ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", "FilterCode.TypeKey", ComparisonOperator.Equal, typeKey));
            ops.Add(new IDOperativeByCommonID("CDR.TradeLicense", "FilterCode.InspectionResult.Code", ComparisonOperator.Equal, code));
            return new SqlQuery("FilterCode").Select(new[] { "FilterCode.InspectionResult.Code" }, ops, 1).Rows.Count > 0;
        }
    }
}

namespace Welririx.CDR
{
    /// <summary>The controls of a screen that a milestone's constraint may set.</summary>
    public enum CDRConstraintControlEnum
    {
        ValuationType = 14, LicenseValue, LicenseArea, WorkType, ProjectName, NoOfPlans, NoOfPages, ValuationPriority, OccupancyType, Comments, AddressType
    }

    /// <summary>How a constraint shows its control.</summary>
    public enum CDRConstraintsEnum
    {
        NotSet, DoNotDisplay, ReadOnly
    }

    /// <summary>The setting of one control at one milestone.</summary>
    public interface IConstraint : IComponent
    {
        CDRConstraintsEnum Setting { get; }
        Welririx.Core.Result Clear();
        Welririx.Core.Result Load(DBOperativeCollection ops);
    }
}
