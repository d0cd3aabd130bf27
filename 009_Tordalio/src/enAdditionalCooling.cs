/*
 * Implicit values from 0 in declaration order, so reordering the members changes their numbers.
 */
namespace Tordalio
{
    public enum enAdditionalCooling
    {
        DefaultCooling,
        LiquidInjection,
        ExternalCooling,
    };
}
