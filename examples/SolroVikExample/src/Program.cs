/*
 * Reads fluid, temperature and pressure triples from the command line. For each triple it selects
 * the fluid on side 1 of the calculator and prints the fluid state, the quality and every property
 * that GetAllPhysProp returns, with units. Fluid names are resolved to codes by FluidCode, and
 * pressures are converted from bar to Pa before any call. A last query on code 9999 shows how the
 * calculator answers for an unknown fluid.
 */
using System;
using System.Globalization;
using SolroVik;

namespace SolroVikExample
{
    /// <summary>
    /// Prints the physical properties of refrigerant states with the SolroVik calculator:
    /// SolroVikExample &lt;fluid&gt; &lt;T in C&gt; &lt;p in bar&gt; [&lt;fluid&gt; &lt;T in C&gt; &lt;p in bar&gt; ...]
    /// where fluid is a fluid name of the calculator (R134a, R410A, ...) or its fluid code.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Sentinel passed wherever a quality or pressure is left open.
        /// </summary>
        const float NotGiven = -1e35f;
        /// <summary>
        /// The side the fluid is set on and the side every query reads.
        /// </summary>
        const short Side = 1;

        static int Main(string[] args)
        {
            // Arguments must come in triples, so no arguments, or 4 arguments, print the usage and
            // exit with 1.
            if (args.Length == 0 || args.Length % 3 != 0)
            {
                Console.Error.WriteLine("usage: SolroVikExample <fluid> <T in C> <p in bar> [<fluid> <T in C> <p in bar> ...]");
                return 1;
            }

            var setting = new CPhysPropGlobalSetting();
            var calc = new CPhysPropCalculator();
            // The calculator reads its fluid files from AserepFluids under the working folder.
            setting.SetPhysPropWorkingFolder(AppContext.BaseDirectory);

            for (int i = 0; i < args.Length; i += 3)
            {
                // A name that matches no fluid yields -1, and the loop goes on with that code.
                int fluid = FluidCode(calc, args[i]);
                // Invariant culture makes the dot the decimal point on any machine; a comma is
                // read as a group separator, so 10,5 gives 105.
                float t = float.Parse(args[i + 1], CultureInfo.InvariantCulture);
                // Bar to Pa, e.g. 2.5 bar gives 250000 Pa.
                float p = float.Parse(args[i + 2], CultureInfo.InvariantCulture) * 1e5f;
                // x and side are copies because GetAllPhysProp takes them by ref, which constants
                // cannot be.
                float x = NotGiven;
                short side = Side;
                string unit = "";
                // The queries below read side 1, so the fluid must be set there first.
                setting.SetPhysPropFluid(Side, fluid, 0);

                Console.WriteLine($"{args[i]} (fluid code {fluid}, {calc.PPD_GetFluidName(fluid)}) at {t} C, {p} Pa");
                Console.WriteLine($"  fluid state: {calc.GetFluidState(t, p)}");
                // Quality from t and p alone, with x left open.
                float q = calc.GetPhysProp(CPhysPropCalculator.ppProperty.ppQUALITY, t, p, NotGiven, Side, ref unit);
                Console.WriteLine($"  quality (below 0 subcooled, above 1 superheated): {q}");

                // t, p, x and side go by ref, so the call may change them; t and p are parsed
                // again on the next pass.
                CPhysPropResult all = calc.GetAllPhysProp(ref t, ref p, ref x, ref side);
                Print(all, CPhysPropCalculator.ppProperty.ppSATURATION_PRESSURE, all.get_SaturationPressure());
                Print(all, CPhysPropCalculator.ppProperty.ppSATURATION_TEMPERATURE, all.get_SaturationTemperature());
                Print(all, CPhysPropCalculator.ppProperty.ppCRITICAL_TEMPERATURE, all.get_CriticalTemperature());
                Print(all, CPhysPropCalculator.ppProperty.ppCRITICAL_PRESSURE, all.get_CriticalPressure());
                Print(all, CPhysPropCalculator.ppProperty.ppMOLECULAR_WEIGHT, all.get_MolecularWeight());
                Print(all, CPhysPropCalculator.ppProperty.ppDENSITY_LIQUID, all.get_DensityLiquid());
                Print(all, CPhysPropCalculator.ppProperty.ppDENSITY_VAPOR, all.get_DensityVapor());
                Print(all, CPhysPropCalculator.ppProperty.ppENTHALPY_LIQUID, all.get_EnthalpyLiquid());
                Print(all, CPhysPropCalculator.ppProperty.ppENTHALPY_VAPOR, all.get_EnthalpyVapor());
                Print(all, CPhysPropCalculator.ppProperty.ppENTROPY_LIQUID, all.get_EntropyLiquid());
                Print(all, CPhysPropCalculator.ppProperty.ppENTROPY_VAPOR, all.get_EntropyVapor());
                Print(all, CPhysPropCalculator.ppProperty.ppSPECIFIC_HEAT_LIQUID, all.get_SpecificHeatLiquid());
                Print(all, CPhysPropCalculator.ppProperty.ppSPECIFIC_HEAT_VAPOR, all.get_SpecificHeatVapor());
                Print(all, CPhysPropCalculator.ppProperty.ppTHERMAL_CONDUCTIVITY_LIQUID, all.get_ThermalConductivityLiquid());
                Print(all, CPhysPropCalculator.ppProperty.ppTHERMAL_CONDUCTIVITY_VAPOR, all.get_ThermalConductivityVapor());
                Print(all, CPhysPropCalculator.ppProperty.ppVISCOSITY_LIQUID, all.get_ViscosityLiquid());
                Print(all, CPhysPropCalculator.ppProperty.ppVISCOSITY_VAPOR, all.get_ViscosityVapor());
                Print(all, CPhysPropCalculator.ppProperty.ppLATENT_HEAT, all.get_LatentHeat());
                Print(all, CPhysPropCalculator.ppProperty.ppSURFACE_TENSION, all.get_SurfaceTension());
                Print(all, CPhysPropCalculator.ppProperty.ppGLIDE, all.get_Glide());
            }

            // A fluid code the calculator does not know: it answers with its error code -999996.
            string none = "";
            // Switches side 1 to the unknown code so that the query below runs on it.
            setting.SetPhysPropFluid(Side, 9999, 0);
            // The pressure is NotGiven here, so the temperature of 0 fixes the state.
            Console.WriteLine($"unknown fluid code 9999: fluid name {calc.PPD_GetFluidName(9999)}, saturation pressure at 0 C "
                + calc.GetPhysProp(CPhysPropCalculator.ppProperty.ppSATURATION_PRESSURE, 0, NotGiven, 0, Side, ref none));
            return 0;
        }

        /// <summary>
        /// Prints one row: the property name left-aligned in 32 characters, then the value
        /// right-aligned in 14 with six significant digits (12.3456789 shows as 12.3457), then the
        /// unit the result reports.
        /// </summary>
        static void Print(CPhysPropResult all, CPhysPropCalculator.ppProperty property, float value)
        {
            Console.WriteLine($"  {property,-32} {value,14:G6} {all.GetUnit(property)}");
        }

        /// <summary>The fluid code of a fluid name of the calculator (case ignored), or the code itself.</summary>
        static int FluidCode(CPhysPropCalculator calc, string fluid)
        {
            // A numeric argument is taken as the code as it stands, without checking that the
            // calculator knows it.
            if (int.TryParse(fluid, out int code))
            {
                return code;
            }
            // Otherwise the name of each code from 1 to 9999 is compared with the argument,
            // ignoring case, either as given or with .MIX appended, so R407C would match a name
            // R407C.MIX; the first match wins.
            for (code = 1; code < 10000; code++)
            {
                string name = calc.PPD_GetFluidName(code);
                if (name.Equals(fluid, StringComparison.OrdinalIgnoreCase) || name.Equals(fluid + ".MIX", StringComparison.OrdinalIgnoreCase))
                {
                    return code;
                }
            }
            // No code in the range has that name.
            return -1;
        }
    }
}
