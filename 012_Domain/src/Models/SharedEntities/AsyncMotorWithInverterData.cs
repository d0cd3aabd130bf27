/*
 * Row of numeric motor parameters plus a factory for a query predicate that matches stored rows
 * whose ten values all equal a given instance's. Id takes no part in the match, so a row with a
 * different Id but identical values still matches.
 */
using System.Linq.Expressions;

namespace Domain.Models.SharedEntities;

public class AsyncMotorWithInverterData
{
    public int Id { get; set; }
    public double P { get; set; }
    public double Dia { get; set; }
    public double Rfe { get; set; }
    public double Rs { get; set; }
    public double Ls { get; set; }
    public double Lag { get; set; }
    public double Rr { get; set; }
    public double Lr { get; set; }
    public double UpLSPM { get; set; }
    public double LLSPM { get; set; }
    
    /// <summary>
    /// Each comparison is exact double equality joined by &amp;&amp;, so values that differ in the
    /// last bit do not match; as an expression tree it can be handed to a query provider instead of
    /// running only in memory.
    /// </summary>
    public static Expression<Func<AsyncMotorWithInverterData, bool>> MatchesExpression(AsyncMotorWithInverterData target)
    {
        return dbInstance => 
            dbInstance.P.Equals(target.P) 
            && dbInstance.Dia.Equals(target.Dia) 
            && dbInstance.Rfe.Equals(target.Rfe) 
            && dbInstance.Rs.Equals(target.Rs) 
            && dbInstance.Ls.Equals(target.Ls) 
            && dbInstance.Lag.Equals(target.Lag) 
            && dbInstance.Rr.Equals(target.Rr) 
            && dbInstance.Lr.Equals(target.Lr)
            && dbInstance.UpLSPM.Equals(target.UpLSPM)
            && dbInstance.LLSPM.Equals(target.LLSPM);
    }
}
