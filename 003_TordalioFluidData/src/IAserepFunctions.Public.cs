/*
 * Declares a refrigerant property library interface in which each call names the fluid as a
 * string, takes state values as doubles, returns a short and delivers its results through out
 * parameters. Most methods follow one naming pattern: a property name, then an optional letter for
 * a branch or curve, then the inputs. The parameter names show which inputs each method takes, for
 * example _T for temperature, _Tv for temperature and specific volume, and _px for pressure and
 * quality.
 */
namespace Tordalio.FluidData
{
    public interface IAserepFunctions
    {
        /// <summary>
        /// This is the only member that returns nothing, so it gives the caller no short value to
        /// check.
        /// </summary>
        void Set_Fluid_Path(string fluidPath);
        /// <summary>
        /// The version is written to the out char, separately from the short return value.
        /// </summary>
        short library_Version(out char version);
        /// <summary>
        /// Works like library_Version, but applies to the fluid file of one named refrigerant.
        /// </summary>
        short fluid_file_gui_version(string refrigerant, out char version);
        /// <summary>
        /// fluidArea and property are plain int selectors, and the selected equation type is
        /// written to equationType as an int.
        /// </summary>
        short fluid_equation_type(string refrigerant, int fluidArea, int property, out int equationType);
        /// <summary>
        /// For Cond, cp, cv, h, s, Ka, p, Sn, Surf and Visc, the B, C and D variants all take
        /// temperature as their only state input.
        /// </summary>
        short Cond_B_T(string refrigerant, double temperature, out double thermalConductivity);
        short Cond_C_T(string refrigerant, double temperature, out double thermalConductivity);
        short Cond_D_T(string refrigerant, double temperature, out double thermalConductivity);
        /// <summary>
        /// The L and V variants of a property need specific volume as a second input, besides
        /// temperature.
        /// </summary>
        short Cond_L_Tv(string refrigerant, double temperature, double specificVolume, out double thermalConductivity);
        short Cond_V_Tv(string refrigerant, double temperature, double specificVolume, out double thermalConductivity);
        short cp_B_T(string refrigerant, double temperature, out double cp);
        short cp_C_T(string refrigerant, double temperature, out double cp);
        short cp_D_T(string refrigerant, double temperature, out double cp);
        short cp_L_Tv(string refrigerant, double temperature, double specificVolume, out double cp);
        short cp_V_Tv(string refrigerant, double temperature, double specificVolume, out double cp);
        short cv_B_T(string refrigerant, double temperature, out double cv);
        short cv_C_T(string refrigerant, double temperature, out double cv);
        short cv_D_T(string refrigerant, double temperature, out double cv);
        short cv_L_Tv(string refrigerant, double temperature, double specificVolume, out double cv);
        short cv_V_Tv(string refrigerant, double temperature, double specificVolume, out double cv);
        short h_B_T(string refrigerant, double temperature, out double enthalpy);
        short h_C_T(string refrigerant, double temperature, out double enthalpy);
        short h_D_T(string refrigerant, double temperature, out double enthalpy);
        short h_L_Tv(string refrigerant, double temperature, double specificVolume, out double enthalpy);
        /// <summary>
        /// Only h, s, p, T and v offer _px or _Tx forms, which take a quality together with
        /// pressure or temperature.
        /// </summary>
        short h_px(string refrigerant, double pressure, double quality, out double enthalpy);
        short h_Tx(string refrigerant, double temperature, double quality, out double enthalpy);
        short h_V_Tv(string refrigerant, double temperature, double specificVolume, out double enthalpy);
        short s_B_T(string refrigerant, double temperature, out double entropy);
        short s_C_T(string refrigerant, double temperature, out double entropy);
        short s_D_T(string refrigerant, double temperature, out double entropy);
        short s_L_Tv(string refrigerant, double temperature, double specificVolume, out double entropy);
        short s_px(string refrigerant, double pressure, double quality, out double entropy);
        short s_Tx(string refrigerant, double temperature, double quality, out double entropy);
        short s_V_Tv(string refrigerant, double temperature, double specificVolume, out double entropy);
        short Ka_B_T(string refrigerant, double temperature, out double kappa);
        short Ka_C_T(string refrigerant, double temperature, out double kappa);
        short Ka_D_T(string refrigerant, double temperature, out double kappa);
        short Ka_L_Tv(string refrigerant, double temperature, double specificVolume, out double kappa);
        short Ka_V_Tv(string refrigerant, double temperature, double specificVolume, out double kappa);
        short p_B_T(string refrigerant, double temperature, out double pressure);
        short p_C_T(string refrigerant, double temperature, out double pressure);
        /// <summary>
        /// p_crit, p_max and p_min take no state input and depend on the refrigerant name alone;
        /// the T_ and v_ limit methods follow the same pattern.
        /// </summary>
        short p_crit(string refrigerant, out double pressure);
        short p_D_T(string refrigerant, double temperature, out double pressure);
        short p_L_Tv(string refrigerant, double temperature, double specificVolume, out double pressure);
        short p_max(string refrigerant, out double pressure);
        short p_min(string refrigerant, out double pressure);
        short p_Tx(string refrigerant, double temperature, double quality, out double pressure);
        short p_V_Tv(string refrigerant, double temperature, double specificVolume, out double pressure);
        short Sn_B_T(string refrigerant, double temperature, out double soundSpeed);
        short Sn_C_T(string refrigerant, double temperature, out double soundSpeed);
        short Sn_D_T(string refrigerant, double temperature, out double soundSpeed);
        short Sn_L_Tv(string refrigerant, double temperature, double specificVolume, out double soundSpeed);
        short Sn_V_Tv(string refrigerant, double temperature, double specificVolume, out double soundSpeed);
        short Surf_B_T(string refrigerant, double temperature, out double surfaceTension);
        short Surf_C_T(string refrigerant, double temperature, out double surfaceTension);
        short Surf_D_T(string refrigerant, double temperature, out double surfaceTension);
        short Surf_L_Tv(string refrigerant, double temperature, double specificVolume, out double surfaceTension);
        short Surf_V_Tv(string refrigerant, double temperature, double specificVolume, out double surfaceTension);
        /// <summary>
        /// The temperature lookups reverse the usual pattern: the B, C and D forms take pressure,
        /// and the L and V forms take pressure with specific volume.
        /// </summary>
        short T_B_p(string refrigerant, double pressure, out double temperature);
        short T_C_p(string refrigerant, double pressure, out double temperature);
        short T_crit(string refrigerant, out double temperature);
        short T_D_p(string refrigerant, double pressure, out double temperature);
        short T_max(string refrigerant, out double temperature);
        short T_min(string refrigerant, out double temperature);
        short T_min_dew(string refrigerant, out double temperature);
        short T_min_liq(string refrigerant, out double temperature);
        short T_px(string refrigerant, double pressure, double quality, out double temperature);
        short T_L_pv(string refrigerant, double pressure, double specificVolume, out double temperature);
        short T_V_pv(string refrigerant, double pressure, double specificVolume, out double temperature);
        /// <summary>
        /// Each Tv_ method writes two outputs, temperature and specific volume. The argument order
        /// differs between them: pressure comes first for the ps forms, but enthalpy comes first
        /// for the hp forms.
        /// </summary>
        short Tv_L_ps(string refrigerant, double pressure, double entropy, out double temperature, out double specificVolume);
        short Tv_L_hp(string refrigerant, double enthalpy, double pressure, out double temperature, out double specificVolume);
        short Tv_L_hs(string refrigerant, double enthalpy, double entropy, out double temperature, out double specificVolume);
        short Tv_V_ps(string refrigerant, double pressure, double entropy, out double temperature, out double specificVolume);
        short Tv_V_hp(string refrigerant, double enthalpy, double pressure, out double temperature, out double specificVolume);
        short Tv_V_hs(string refrigerant, double enthalpy, double entropy, out double temperature, out double specificVolume);
        /// <summary>
        /// Specific volume has B and D temperature forms but no C form, unlike the other
        /// temperature-based properties.
        /// </summary>
        short v_B_T(string refrigerant, double temperature, out double specificVolume);
        short v_crit(string refrigerant, out double specificVolume);
        short v_D_T(string refrigerant, double temperature, out double specificVolume);
        short v_max(string refrigerant, out double specificVolume);
        short v_min(string refrigerant, out double specificVolume);
        short v_Tx(string refrigerant, double temperature, double quality, out double specificVolume);
        short v_px(string refrigerant, double pressure, double quality, out double specificVolume);
        /// <summary>
        /// v_L_Tp and v_V_Tp take temperature and pressure for a chosen branch, while v_Tp takes
        /// the same inputs with no L or V marker.
        /// </summary>
        short v_L_Tp(string refrigerant, double temperature, double pressure, out double specificVolume);
        short v_V_Tp(string refrigerant, double temperature, double pressure, out double specificVolume);
        short v_Tp(string refrigerant, double temperature, double pressure, out double specificVolume);
        short Visc_B_T(string refrigerant, double temperature, out double dynamicViscosity);
        short Visc_C_T(string refrigerant, double temperature, out double dynamicViscosity);
        short Visc_D_T(string refrigerant, double temperature, out double dynamicViscosity);
        short Visc_L_Tv(string refrigerant, double temperature, double specificVolume, out double dynamicViscosity);
        short Visc_V_Tv(string refrigerant, double temperature, double specificVolume, out double dynamicViscosity);
        /// <summary>
        /// Apart from fluid_equation_type, Phase_Tp is the only query with an int result; this
        /// interface gives no meaning to its values.
        /// </summary>
        short Phase_Tp(string refrigerant, double temperature, double pressure, out int phase);
    }
}
