/*
 * Declares the contract for the native refrigerant property calls that Aserep32Functions
 * implements. Every member returns a short and delivers its results through out parameters.
 * Members are grouped by property, and the suffix of each name shows which inputs follow the
 * refrigerant name: one temperature, temperature and specific volume, or pressure and quality. The
 * contract has no member for setting the fluid path, so that step belongs to constructing the
 * implementation.
 */
namespace Tordalio.FluidData
{
    /// <summary>
    /// Internal, so only this assembly can use it. Aserep32Functions also has public methods beyond
    /// these, such as Set_Fluid_Path and Phase_Tp, which callers typed as this interface cannot
    /// see.
    /// </summary>
    internal interface IAserepFunctions
    {
        /// <summary>
        /// The only member here with int inputs and an int out value; every other member takes
        /// doubles and writes doubles.
        /// </summary>
        short fluid_equation_type(string refrigerant, int fluidArea, int property, out int equationType);

     /// <summary>
     /// Like most groups below, the conductivity group has _B_T, _C_T and _D_T forms that take one
     /// temperature. Its _L_Tv and _V_Tv forms take temperature, then specific volume.
     /// </summary>
     short  Cond_B_T(string refrigerant, double temperature,out double thermalConductivity);
     short  Cond_C_T(string refrigerant, double temperature, out double thermalConductivity);
     short  Cond_D_T(string refrigerant, double temperature, out double thermalConductivity);
     short  Cond_L_Tv(string refrigerant, double temperature,double specificVolume, out double thermalConductivity);
     short  Cond_V_Tv(string refrigerant, double temperature,double specificVolume, out double thermalConductivity);

     short  cp_B_T(string refrigerant, double temperature, out double cp);
     short  cp_C_T(string refrigerant, double temperature, out double cp);
     short  cp_D_T(string refrigerant, double temperature, out double cp);
     short  cp_L_Tv(string refrigerant, double temperature,double specificVolume, out double cp);
     short  cp_V_Tv(string refrigerant, double temperature,double specificVolume, out double cp);

     short  cv_B_T(string refrigerant, double temperature, out double cv);
     short  cv_C_T(string refrigerant, double temperature, out double cv);
     short  cv_D_T(string refrigerant, double temperature, out double cv);
     short  cv_L_Tv(string refrigerant, double temperature,double specificVolume, out double cv);
     short  cv_V_Tv(string refrigerant, double temperature, double specificVolume, out double cv);

     short  h_B_T(string refrigerant, double temperature, out double enthalpy);
     short  h_C_T(string refrigerant, double temperature, out double enthalpy);
     short  h_D_T(string refrigerant, double temperature, out double enthalpy);
     short  h_L_Tv(string refrigerant, double temperature, double specificVolume, out double enthalpy);
     /// <summary>
     /// The _px and _Tx forms appear only in the enthalpy, entropy, pressure, temperature and
     /// specific volume groups, and each takes quality as its second double.
     /// </summary>
     short  h_px(string refrigerant, double pressure, double quality, out double enthalpy);
     short  h_Tx(string refrigerant, double temperature, double quality, out double enthalpy);
     short  h_V_Tv(string refrigerant, double temperature, double specificVolume, out double enthalpy);

     short  s_B_T(string refrigerant,       double temperature,  out double entropy);
     short  s_C_T(string refrigerant, double temperature, out double entropy);
     short  s_D_T(string refrigerant, double temperature, out double entropy);
     short  s_L_Tv(string refrigerant, double temperature, double specificVolume, out double entropy);
     short  s_px(string refrigerant, double pressure, double quality, out double entropy);
     short  s_Tx(string refrigerant, double temperature, double quality, out double entropy);
     short  s_V_Tv(string refrigerant, double temperature, double specificVolume, out double entropy);

     /// <summary>
     /// The Ka members call their out value kappa. The implementation passes it to an import whose
     /// parameter is named ka, which makes no difference to marshaling.
     /// </summary>
     short  Ka_B_T(string refrigerant, double temperature, out double kappa);
     short  Ka_C_T(string refrigerant, double temperature, out double kappa);
     short  Ka_D_T(string refrigerant, double temperature, out double kappa);
     short  Ka_L_Tv(string refrigerant, double temperature, double specificVolume, out double kappa);
     short  Ka_V_Tv(string refrigerant, double temperature, double specificVolume, out double kappa);

     short  p_B_T(string refrigerant, double temperature, out double pressure);
     short  p_C_T(string refrigerant, double temperature, out double pressure);
     /// <summary>
     /// p_crit, p_max and p_min take only the refrigerant name, as do T_crit, T_max, T_min,
     /// T_min_dew, T_min_liq, v_crit, v_max and v_min further down.
     /// </summary>
     short  p_crit(string refrigerant, out double pressure);
     short  p_D_T(string refrigerant, double temperature, out double pressure);
     short  p_L_Tv(string refrigerant, double temperature, double specificVolume, out double pressure);
     short  p_max(string refrigerant, out double pressure);
     short  p_min(string refrigerant, out double pressure);
     short  p_Tx(string refrigerant, double temperature, double quality, out double pressure);
     short  p_V_Tv(string refrigerant, double temperature, double specificVolume, out double pressure);

     short  Sn_B_T(string refrigerant, double temperature,out double soundSpeed);
     short  Sn_C_T(string refrigerant, double temperature, out double soundSpeed);
     short  Sn_D_T(string refrigerant, double temperature, out double soundSpeed);
     short  Sn_L_Tv(string refrigerant, double temperature,double specificVolume, out double soundSpeed);
     short  Sn_V_Tv(string refrigerant, double temperature,double specificVolume, out double soundSpeed);

     short  Surf_B_T(string refrigerant,double temperature, out double surfaceTension);
     short  Surf_C_T(string refrigerant, double temperature, out double surfaceTension);
     short  Surf_D_T(string refrigerant, double temperature, out double surfaceTension);
     short  Surf_L_Tv(string refrigerant, double temperature,double specificVolume, out double surfaceTension);
     short  Surf_V_Tv(string refrigerant, double temperature,double specificVolume, out double surfaceTension);

     /// <summary>
     /// The temperature group reverses the others: its _B, _C and _D forms take a pressure and
     /// return a temperature.
     /// </summary>
     short  T_B_p(string refrigerant, double pressure, out double temperature);
     short  T_C_p(string refrigerant, double pressure, out double temperature);
     short  T_crit(string refrigerant, out double temperature);
     short  T_D_p(string refrigerant, double pressure, out double temperature);
     short  T_max(string refrigerant, out double temperature);
     short  T_min(string refrigerant, out double temperature);
     short  T_min_dew(string refrigerant,out  double temperature);
     short  T_min_liq(string refrigerant, out double temperature);
     short  T_px(string refrigerant, double pressure, double quality, out double temperature);
     /// <summary>
     /// T_L_pv and T_V_pv take pressure before specific volume, the reverse of the
     /// temperature-first _Tv members.
     /// </summary>
     short  T_L_pv(string refrigerant, double pressure, double specificVolume, out double temperature);
     short  T_V_pv(string refrigerant, double pressure, double specificVolume, out double temperature);

     /// <summary>
     /// The Tv members are the only ones with two out values, temperature and then specific volume.
     /// Their two inputs are pressure with entropy, enthalpy with pressure, or enthalpy with
     /// entropy.
     /// </summary>
     short  Tv_L_ps(string refrigerant,double pressure,double entropy, out double temperature, out double specificVolume);
     short  Tv_L_hp(string refrigerant,double enthalpy,double pressure, out double temperature, out double specificVolume);
     short  Tv_L_hs(string refrigerant,double enthalpy,double entropy, out double temperature, out double specificVolume);
     short  Tv_V_ps(string refrigerant,double pressure,double entropy, out double temperature, out double specificVolume);
     short  Tv_V_hp(string refrigerant,double enthalpy,double pressure, out double temperature, out double specificVolume);
     short  Tv_V_hs(string refrigerant,double enthalpy,double entropy, out double temperature, out double specificVolume);

     /// <summary>
     /// The specific volume group has no _C_T or _Tv members. v_L_Tp and v_V_Tp take temperature
     /// before pressure.
     /// </summary>
     short  v_B_T(string refrigerant, double temperature, out double specificVolume);
     short  v_crit(string refrigerant, out double specificVolume);
     short  v_D_T(string refrigerant, double temperature,  out double specificVolume);
     short  v_max(string refrigerant,   out double specificVolume);
     short  v_min(string refrigerant,  out double specificVolume);
     short  v_Tx(string refrigerant, double temperature, double quality, out double specificVolume);
     short  v_px(string refrigerant, double pressure,   double quality, out double specificVolume);
     short  v_L_Tp(string refrigerant, double temperature, double pressure,  out double specificVolume);
     short  v_V_Tp(string refrigerant, double temperature,double pressure,   out double specificVolume);

     short  Visc_B_T(string refrigerant, double temperature, out double dynamicViscosity);
     short  Visc_C_T(string refrigerant, double temperature, out double dynamicViscosity);
     short  Visc_D_T(string refrigerant, double temperature, out double dynamicViscosity);
     short  Visc_L_Tv(string refrigerant, double temperature, double specificVolume, out double dynamicViscosity);
     short  Visc_V_Tv(string refrigerant, double temperature,  double specificVolume, out double dynamicViscosity);
  
    }
}
