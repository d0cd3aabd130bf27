/*
 * Event codes run from 0 to 13 with no gaps; the SESS_ members start at 0, CALC_ at 2, PDF_ at 8
 * and CSV_ at 10, so each group occupies one numeric range.
 */
namespace Tordalio
{
    public enum enLoggingEvents
    {
        SESS_START      = 0,
        SESS_MYBITZER   = 1,
        CALC_SINGLE     = 2,
        CALC_CAPTAB     = 3,
        CALC_POLYNM     = 4,
        CALC_EER        = 5,
        CALC_PAR        = 6,
        CALC_SEPR       = 7,
        PDF_SINGLE      = 8,
        PDF_CAPTAB      = 9,
        CSV_CAPTAB      = 10,
        CSV_POLYNM      = 11,
        CSV_SINGLE      = 12,
        CSV_PAREER      = 13
    }
}
