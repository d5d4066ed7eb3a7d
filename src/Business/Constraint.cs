using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.TradeLicense
{
    /// <summary>How one control of a screen shows at one milestone (CDRCONSTRAINT).</summary>
    public class Constraint : Component, IConstraint
    {
        #region Properties

        public CDRConstraintsEnum Setting { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the setting of the constraint that the operatives (its control type and milestone)
        /// match; NoDataFound when there is none.
        /// </summary>
        public Result Load(DBOperativeCollection ops)
        {
            DataTable t = new SqlQuery("Constraint").Select(new[] { "Constraint.Setting" }, ops, 1);
            if (t.Rows.Count == 0) return Result.NoDataFound;
            Setting = (CDRConstraintsEnum)Converter.CastToInt(t.Rows[0][0]);
            return Result.Success;
        }

        #endregion
    }
}
