/*
 * Row of five coefficients plus a factory for a query predicate that matches stored rows having
 * exactly the same five values, regardless of Id.
 */
using Domain.Extensions;
using Domain.Limits;
using System.Linq.Expressions;

namespace Domain.Models.SharedEntities;

public class CurrentCoefficient
{
    public int Id { get; set; }
    public double C1 { get; set; }
    public double C2 { get; set; }
    public double C3 { get; set; }
    public double C4 { get; set; }
    public double C5 { get; set; }

    /// <summary>
    /// The closure captures target itself, so its values are read when the predicate is evaluated,
    /// not when it is built.
    /// </summary>
    public static Expression<Func<CurrentCoefficient, bool>> MatchesExpression(
        CurrentCoefficient target)
    {
        return dbInstance => 
            dbInstance.C1.Equals(target.C1) 
            && dbInstance.C2.Equals(target.C2)
            && dbInstance.C3.Equals(target.C3) 
            && dbInstance.C4.Equals(target.C4) 
            && dbInstance.C5.Equals(target.C5);
    }
}
