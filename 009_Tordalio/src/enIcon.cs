/*
 * Twelve members with explicit, gap-free values; a member appended as 12 keeps the run unbroken,
 * while one inserted mid-list would mean renumbering every later member.
 */
namespace Tordalio
{
    /// <summary>
    /// Toolbar icon indices 0–11.
    /// </summary>
    public enum enIcon
    {
        projectOpenSave = 0,
        captab          = 1,
        parallel        = 2,
        eer             = 3,
        acc             = 4,
        calculate       = 5,
        lot             = 6,
        lotMulti        = 7,
        BilMount1       = 8,
        BilMount2       = 9,
        FU              = 10,
        bimPrice        = 11
    };
}
