/*
 * Row of two coefficients plus a predicate factory that matches stored rows whose two values
 * exactly equal the target's, ignoring Id.
 */
using System.Linq.Expressions;
using Domain.Extensions;
using Domain.Limits;

namespace Domain.Models.SharedEntities;

public class PowerOilPumpCoefficient
{
    public int Id { get; set; }
    public double C1 { get; set; }
    public double C2 { get; set; }

    public static Expression<Func<PowerOilPumpCoefficient, bool>> MatchesExpression(
        PowerOilPumpCoefficient target)
    {
        return dbInstance => 
            dbInstance.C1.Equals(target.C1) 
            && dbInstance.C2.Equals(target.C2);
    }
}
