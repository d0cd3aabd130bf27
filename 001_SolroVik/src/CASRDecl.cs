/*
 * Keeps one Aserep64Functions instance in a static field and exposes the ASEREP property calls as
 * static methods that return the library's short status code and hand the value back by reference.
 * set_fluid_path builds that instance from a fluid folder and reports 0 or 1. Each other method
 * passes its arguments on unchanged and in the same order, and returns the library's status
 * untouched. Every one of them goes through the stored instance, so set_fluid_path must have
 * returned 0 before any of them is called.
 */
using System;
using Tordalio.FluidData;
using Tordalio.FluidData.Exceptions;

namespace SolroVik
{
   /// <summary>
   /// The ASEREP native functions as this library calls them: the status code comes back, the
   /// value by reference. Their imports are Tordalio.FluidData.Aserep64Functions; each call here is
   /// handed on to it under the native function's name.
   /// </summary>
   class CASRDecl
   {
      /// <summary>
      /// Shared by all callers of this static class. It stays null until a set_fluid_path call
      /// succeeds, and each later successful call replaces it, so all following lookups use the
      /// newest fluid folder.
      /// </summary>
      static Aserep64Functions asrp;

      /// <summary>0 once the library has the fluid folder, 1 when it could not take it.</summary>
      public static short set_fluid_path(string fluidPath)
      {
         // The try covers only the constructor, where the fluid folder is taken up; fluidPath
         // itself is not checked before it is handed on.
         try
         {
            // The assignment runs only if the constructor returns, so a failed call leaves any
            // instance from an earlier successful call in place, and later lookups keep using that
            // older folder.
            asrp = new Aserep64Functions(fluidPath);
            return 0;
         }
         catch (AserepBaseException)
         {
            // Only AserepBaseException and exceptions derived from it become status 1; any other
            // exception from the constructor reaches the caller of set_fluid_path.
            return 1;
         }
      }

      /// <summary>
      /// Needs no state input, just the refrigerant name. The value comes back in kg/kmol, and
      /// ConvertUnits divides it by 1000 for the "-M" input code, so an m_mass result of 44.0
      /// becomes 0.044 kg/mol.
      /// </summary>
      public static short m_mass(string refrigerant, ref double molarMass) => asrp.m_mass(refrigerant, ref molarMass);
      /// <summary>
      /// Each caller's ref double is handed to the library as an out argument. The wrapper itself
      /// neither reads nor sets it and does not look at the status, so whatever the variable holds
      /// afterwards is what the library left there. The same holds for every wrapper below.
      /// </summary>
      public static short cond_B_T(string refrigerant, double temperature, ref double thermalConductivity) => asrp.Cond_B_T(refrigerant, temperature, out thermalConductivity);
      /// <summary>
      /// The wrapper names are lower case where the library's are capitalised: cond_ calls Cond_,
      /// and ka_, sn_, surf_ and visc_ below do the same. Search for both spellings when tracing a
      /// call.
      /// </summary>
      public static short cond_C_T(string refrigerant, double temperature, ref double thermalConductivity) => asrp.Cond_C_T(refrigerant, temperature, out thermalConductivity);
      public static short cond_D_T(string refrigerant, double temperature, ref double thermalConductivity) => asrp.Cond_D_T(refrigerant, temperature, out thermalConductivity);
      /// <summary>
      /// The inputs follow the letters after the last underscore of the name: here Tv means
      /// temperature, then specific volume. The same holds for px (pressure, quality), Tx
      /// (temperature, quality), pv, Tp and hp. Nothing is range-checked here, so an out-of-range
      /// state shows up only in the library's status.
      /// </summary>
      public static short cond_L_Tv(string refrigerant, double temperature, double specificVolume, ref double thermalConductivity) => asrp.Cond_L_Tv(refrigerant, temperature, specificVolume, out thermalConductivity);
      public static short cond_V_Tv(string refrigerant, double temperature, double specificVolume, ref double thermalConductivity) => asrp.Cond_V_Tv(refrigerant, temperature, specificVolume, out thermalConductivity);
      public static short cp_B_T(string refrigerant, double temperature, ref double cp) => asrp.cp_B_T(refrigerant, temperature, out cp);
      public static short cp_C_T(string refrigerant, double temperature, ref double cp) => asrp.cp_C_T(refrigerant, temperature, out cp);
      public static short cp_D_T(string refrigerant, double temperature, ref double cp) => asrp.cp_D_T(refrigerant, temperature, out cp);
      public static short cp_L_Tv(string refrigerant, double temperature, double specificVolume, ref double cp) => asrp.cp_L_Tv(refrigerant, temperature, specificVolume, out cp);
      public static short cp_V_Tv(string refrigerant, double temperature, double specificVolume, ref double cp) => asrp.cp_V_Tv(refrigerant, temperature, specificVolume, out cp);
      public static short cv_B_T(string refrigerant, double temperature, ref double cv) => asrp.cv_B_T(refrigerant, temperature, out cv);
      public static short cv_C_T(string refrigerant, double temperature, ref double cv) => asrp.cv_C_T(refrigerant, temperature, out cv);
      public static short cv_D_T(string refrigerant, double temperature, ref double cv) => asrp.cv_D_T(refrigerant, temperature, out cv);
      public static short cv_L_Tv(string refrigerant, double temperature, double specificVolume, ref double cv) => asrp.cv_L_Tv(refrigerant, temperature, specificVolume, out cv);
      public static short cv_V_Tv(string refrigerant, double temperature, double specificVolume, ref double cv) => asrp.cv_V_Tv(refrigerant, temperature, specificVolume, out cv);
      /// <summary>
      /// Enthalpy comes back in J/kg and is not converted here. CPhysPropCalculator passes these
      /// values through apart from molar mass.
      /// </summary>
      public static short h_B_T(string refrigerant, double temperature, ref double enthalpy) => asrp.h_B_T(refrigerant, temperature, out enthalpy);
      public static short h_C_T(string refrigerant, double temperature, ref double enthalpy) => asrp.h_C_T(refrigerant, temperature, out enthalpy);
      public static short h_D_T(string refrigerant, double temperature, ref double enthalpy) => asrp.h_D_T(refrigerant, temperature, out enthalpy);
      public static short h_L_Tv(string refrigerant, double temperature, double specificVolume, ref double enthalpy) => asrp.h_L_Tv(refrigerant, temperature, specificVolume, out enthalpy);
      /// <summary>
      /// The quality is passed through exactly as given. M_PHASEID names 0 and 1 for the two
      /// saturated sides, but any value the caller supplies reaches the library unchanged.
      /// </summary>
      public static short h_px(string refrigerant, double pressure, double quality, ref double enthalpy) => asrp.h_px(refrigerant, pressure, quality, out enthalpy);
      public static short h_Tx(string refrigerant, double temperature, double quality, ref double enthalpy) => asrp.h_Tx(refrigerant, temperature, quality, out enthalpy);
      public static short h_V_Tv(string refrigerant, double temperature, double specificVolume, ref double enthalpy) => asrp.h_V_Tv(refrigerant, temperature, specificVolume, out enthalpy);
      public static short s_B_T(string refrigerant, double temperature, ref double entropy) => asrp.s_B_T(refrigerant, temperature, out entropy);
      public static short s_C_T(string refrigerant, double temperature, ref double entropy) => asrp.s_C_T(refrigerant, temperature, out entropy);
      public static short s_D_T(string refrigerant, double temperature, ref double entropy) => asrp.s_D_T(refrigerant, temperature, out entropy);
      public static short s_L_Tv(string refrigerant, double temperature, double specificVolume, ref double entropy) => asrp.s_L_Tv(refrigerant, temperature, specificVolume, out entropy);
      public static short s_px(string refrigerant, double pressure, double quality, ref double entropy) => asrp.s_px(refrigerant, pressure, quality, out entropy);
      public static short s_Tx(string refrigerant, double temperature, double quality, ref double entropy) => asrp.s_Tx(refrigerant, temperature, quality, out entropy);
      public static short s_V_Tv(string refrigerant, double temperature, double specificVolume, ref double entropy) => asrp.s_V_Tv(refrigerant, temperature, specificVolume, out entropy);
      /// <summary>
      /// Kappa goes to the library's Ka_ methods. The returned value and its status are handed back
      /// without any change.
      /// </summary>
      public static short ka_B_T(string refrigerant, double temperature, ref double kappa) => asrp.Ka_B_T(refrigerant, temperature, out kappa);
      public static short ka_C_T(string refrigerant, double temperature, ref double kappa) => asrp.Ka_C_T(refrigerant, temperature, out kappa);
      public static short ka_D_T(string refrigerant, double temperature, ref double kappa) => asrp.Ka_D_T(refrigerant, temperature, out kappa);
      public static short ka_L_Tv(string refrigerant, double temperature, double specificVolume, ref double kappa) => asrp.Ka_L_Tv(refrigerant, temperature, specificVolume, out kappa);
      public static short ka_V_Tv(string refrigerant, double temperature, double specificVolume, ref double kappa) => asrp.Ka_V_Tv(refrigerant, temperature, specificVolume, out kappa);
      public static short p_B_T(string refrigerant, double temperature, ref double pressure) => asrp.p_B_T(refrigerant, temperature, out pressure);
      public static short p_C_T(string refrigerant, double temperature, ref double pressure) => asrp.p_C_T(refrigerant, temperature, out pressure);
      /// <summary>
      /// The critical-point and limit calls need only the refrigerant name. These are p_crit, pmax
      /// and pmin here, and the T and v ones further down.
      /// </summary>
      public static short p_crit(string refrigerant, ref double pressure) => asrp.p_crit(refrigerant, out pressure);
      public static short p_D_T(string refrigerant, double temperature, ref double pressure) => asrp.p_D_T(refrigerant, temperature, out pressure);
      public static short p_L_Tv(string refrigerant, double temperature, double specificVolume, ref double pressure) => asrp.p_L_Tv(refrigerant, temperature, specificVolume, out pressure);
      /// <summary>
      /// Here the wrapper drops the library's underscore: pmax calls p_max and pmin calls p_min.
      /// Tmax, Tmin, vmax and vmin below follow the same pattern.
      /// </summary>
      public static short pmax(string refrigerant, ref double pressure) => asrp.p_max(refrigerant, out pressure);
      public static short pmin(string refrigerant, ref double pressure) => asrp.p_min(refrigerant, out pressure);
      public static short p_Tx(string refrigerant, double temperature, double quality, ref double pressure) => asrp.p_Tx(refrigerant, temperature, quality, out pressure);
      public static short p_V_Tv(string refrigerant, double temperature, double specificVolume, ref double pressure) => asrp.p_V_Tv(refrigerant, temperature, specificVolume, out pressure);
      public static short sn_B_T(string refrigerant, double temperature, ref double soundSpeed) => asrp.Sn_B_T(refrigerant, temperature, out soundSpeed);
      public static short sn_C_T(string refrigerant, double temperature, ref double soundSpeed) => asrp.Sn_C_T(refrigerant, temperature, out soundSpeed);
      public static short sn_D_T(string refrigerant, double temperature, ref double soundSpeed) => asrp.Sn_D_T(refrigerant, temperature, out soundSpeed);
      public static short sn_L_Tv(string refrigerant, double temperature, double specificVolume, ref double soundSpeed) => asrp.Sn_L_Tv(refrigerant, temperature, specificVolume, out soundSpeed);
      public static short sn_V_Tv(string refrigerant, double temperature, double specificVolume, ref double soundSpeed) => asrp.Sn_V_Tv(refrigerant, temperature, specificVolume, out soundSpeed);
      public static short surf_B_T(string refrigerant, double temperature, ref double surfaceTension) => asrp.Surf_B_T(refrigerant, temperature, out surfaceTension);
      public static short surf_C_T(string refrigerant, double temperature, ref double surfaceTension) => asrp.Surf_C_T(refrigerant, temperature, out surfaceTension);
      public static short surf_D_T(string refrigerant, double temperature, ref double surfaceTension) => asrp.Surf_D_T(refrigerant, temperature, out surfaceTension);
      public static short surf_L_Tv(string refrigerant, double temperature, double specificVolume, ref double surfaceTension) => asrp.Surf_L_Tv(refrigerant, temperature, specificVolume, out surfaceTension);
      public static short surf_V_Tv(string refrigerant, double temperature, double specificVolume, ref double surfaceTension) => asrp.Surf_V_Tv(refrigerant, temperature, specificVolume, out surfaceTension);
      /// <summary>
      /// The inverse lookups take pressure and return temperature by reference. The caller's
      /// temperature variable is the out target, not an input.
      /// </summary>
      public static short T_B_p(string refrigerant, double pressure, ref double temperature) => asrp.T_B_p(refrigerant, pressure, out temperature);
      public static short T_C_p(string refrigerant, double pressure, ref double temperature) => asrp.T_C_p(refrigerant, pressure, out temperature);
      public static short T_crit(string refrigerant, ref double temperature) => asrp.T_crit(refrigerant, out temperature);
      public static short T_D_p(string refrigerant, double pressure, ref double temperature) => asrp.T_D_p(refrigerant, pressure, out temperature);
      public static short Tmax(string refrigerant, ref double temperature) => asrp.T_max(refrigerant, out temperature);
      public static short Tmin(string refrigerant, ref double temperature) => asrp.T_min(refrigerant, out temperature);
      public static short T_px(string refrigerant, double pressure, double quality, ref double temperature) => asrp.T_px(refrigerant, pressure, quality, out temperature);
      /// <summary>
      /// Takes pressure before specific volume. v_L_Tp and v_V_Tp further down take temperature
      /// before pressure, so check the name before swapping arguments.
      /// </summary>
      public static short T_L_pv(string refrigerant, double pressure, double specificVolume, ref double temperature) => asrp.T_L_pv(refrigerant, pressure, specificVolume, out temperature);
      public static short T_V_pv(string refrigerant, double pressure, double specificVolume, ref double temperature) => asrp.T_V_pv(refrigerant, pressure, specificVolume, out temperature);
      /// <summary>
      /// One of only two calls here with two results: temperature and specific volume both come
      /// back from one lookup on enthalpy and pressure. Enthalpy is the first input even though the
      /// name puts T first.
      /// </summary>
      public static short Tv_L_hp(string refrigerant, double enthalpy, double pressure, ref double temperature, ref double specificVolume) => asrp.Tv_L_hp(refrigerant, enthalpy, pressure, out temperature, out specificVolume);
      public static short Tv_V_hp(string refrigerant, double enthalpy, double pressure, ref double temperature, ref double specificVolume) => asrp.Tv_V_hp(refrigerant, enthalpy, pressure, out temperature, out specificVolume);
      public static short v_B_T(string refrigerant, double temperature, ref double specificVolume) => asrp.v_B_T(refrigerant, temperature, out specificVolume);
      public static short v_crit(string refrigerant, ref double specificVolume) => asrp.v_crit(refrigerant, out specificVolume);
      public static short v_D_T(string refrigerant, double temperature, ref double specificVolume) => asrp.v_D_T(refrigerant, temperature, out specificVolume);
      public static short vmax(string refrigerant, ref double specificVolume) => asrp.v_max(refrigerant, out specificVolume);
      public static short vmin(string refrigerant, ref double specificVolume) => asrp.v_min(refrigerant, out specificVolume);
      /// <summary>
      /// v_Tx and v_px differ only in whether the first input is temperature or pressure. Both take
      /// quality second.
      /// </summary>
      public static short v_Tx(string refrigerant, double temperature, double quality, ref double specificVolume) => asrp.v_Tx(refrigerant, temperature, quality, out specificVolume);
      public static short v_px(string refrigerant, double pressure, double quality, ref double specificVolume) => asrp.v_px(refrigerant, pressure, quality, out specificVolume);
      public static short v_L_Tp(string refrigerant, double temperature, double pressure, ref double specificVolume) => asrp.v_L_Tp(refrigerant, temperature, pressure, out specificVolume);
      public static short v_V_Tp(string refrigerant, double temperature, double pressure, ref double specificVolume) => asrp.v_V_Tp(refrigerant, temperature, pressure, out specificVolume);
      /// <summary>
      /// Dynamic viscosity comes back in Pa-s. Turning it into cP is left to PhysPropDirect's own
      /// code, not done here.
      /// </summary>
      public static short visc_B_T(string refrigerant, double temperature, ref double dynamicViscosity) => asrp.Visc_B_T(refrigerant, temperature, out dynamicViscosity);
      public static short visc_C_T(string refrigerant, double temperature, ref double dynamicViscosity) => asrp.Visc_C_T(refrigerant, temperature, out dynamicViscosity);
      public static short visc_D_T(string refrigerant, double temperature, ref double dynamicViscosity) => asrp.Visc_D_T(refrigerant, temperature, out dynamicViscosity);
      public static short visc_L_Tv(string refrigerant, double temperature, double specificVolume, ref double dynamicViscosity) => asrp.Visc_L_Tv(refrigerant, temperature, specificVolume, out dynamicViscosity);
      /// <summary>
      /// A new library call fits the same one-line pattern: keep the library's argument order, turn
      /// its out value into a ref parameter, and return its status as it is.
      /// </summary>
      public static short visc_V_Tv(string refrigerant, double temperature, double specificVolume, ref double dynamicViscosity) => asrp.Visc_V_Tv(refrigerant, temperature, specificVolume, out dynamicViscosity);
   }
}
