// Stand-in for the Welririx platform's expression formulas (Welririx.Core.ExpressionFormula):
// a formula is a SQL expression stored under its handler key (FORMULA); {n.Path} in it stands
// for the property path Path of the n-th component it runs on, passed as a parameter.
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Core.ExpressionFormula
{
    /// <summary>A formula that the server application runs by its handler key.</summary>
    public interface IFormula
    {
        int HandlerKey { get; }
    }

    /// <summary>A stored formula (FORMULA).</summary>
    public class Formula : Component, IFormula
    {
        public int HandlerKey { get; set; }
        public string Expression { get; set; }
        /// <summary>"bool" when the formula answers yes or no.</summary>
        public string ResultType { get; set; }

        /// <summary>Runs the formula stored under the key on the components and hands back its value.</summary>
        internal static Result Run(int handlerKey, ref object result, object[] args)
        {
            Formula f = new Formula { HandlerKey = handlerKey };
            if (f.LoadByKey().Severity != ResultSeverity.Success) return Result.Success; // no formula: nothing to run, no answer
            List<object> values = new List<object>();
            string sql = Regex.Replace(f.Expression, @"\{(\d+)\.([\w.]+)\}", m =>
            {
                object o = args[int.Parse(m.Groups[1].Value)];
                foreach (string p in m.Groups[2].Value.Split('.'))
                    o = o == null ? null : o.GetType().GetProperty(p).GetValue(o, null);
                values.Add(o);
                return "@p" + (values.Count - 1);
            });
            object v = Db.Scalar("SELECT " + sql, values.ToArray());
            result = f.ResultType == "bool" ? (object)(Converter.CastToInt(v) != 0) : v;
            return Result.Success;
        }
    }
}
