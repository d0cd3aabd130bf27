/*
 * Names two SQL databases; DbUser is 0 and DbData is 1.
 */
namespace Tordalio 
{
    public enum enSqlDB { DbUser = 0, DbData }
}
