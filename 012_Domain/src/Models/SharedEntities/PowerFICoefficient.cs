/*
 * Row of eight coefficients plus a factory for a query predicate that matches stored rows whose
 * coefficients all equal the target's, usable for spotting an identical stored row.
 */
using System.Linq.Expressions;
using Domain.Extensions;
using Domain.Limits;

namespace Domain.Models.SharedEntities;

public class PowerFICoefficient
{
    public int Id { get; set; }
    public double C1 { get; set; }
    public double C2 { get; set; }
    public double C3 { get; set; }
    public double C4 { get; set; }
    public double C5 { get; set; }
    public double C6 { get; set; }
    public double C7 { get; set; }
    public double C8 { get; set; }

    public static Expression<Func<PowerFICoefficient, bool>> MatchesExpression(
        PowerFICoefficient target)
    {
        // All eight comparisons are exact double equality joined by &&, so one differing
        // coefficient excludes the row; Id is not compared.
        return dbInstance =>
            dbInstance.C1.Equals(target.C1)
            && dbInstance.C2.Equals(target.C2)
            && dbInstance.C3.Equals(target.C3)
            && dbInstance.C4.Equals(target.C4)
            && dbInstance.C5.Equals(target.C5)
            && dbInstance.C6.Equals(target.C6)
            && dbInstance.C7.Equals(target.C7)
            && dbInstance.C8.Equals(target.C8);
    }
}
