/*
 * Row of four coefficients plus a predicate factory matching stored rows whose four values exactly
 * equal the target's; Id is ignored.
 */
using System.Linq.Expressions;
using Domain.Extensions;
using Domain.Limits;

namespace Domain.Models.SharedEntities;

public class LambdaFICoefficient
{
    public int Id { get; set; }
    public double C1 { get; set; }
    public double C2 { get; set; }
    public double C3 { get; set; }
    public double C4 { get; set; }

    /// <summary>
    /// A null target makes the predicate throw when it runs in memory.
    /// </summary>
    public static Expression<Func<LambdaFICoefficient, bool>> MatchesExpression(LambdaFICoefficient target)
    {
        return dbInstance => 
            dbInstance.C1.Equals(target.C1) 
            && dbInstance.C2.Equals(target.C2)
            && dbInstance.C3.Equals(target.C3) 
            && dbInstance.C4.Equals(target.C4);
    }
}
