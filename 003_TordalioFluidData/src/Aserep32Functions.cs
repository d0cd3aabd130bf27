/*
 * Binds the exports of a native refrigerant property library through P/Invoke and offers them as
 * instance methods, most of them through IAserepFunctions. Construction hands a fluid file path to
 * the library and throws a library-loading or fluid-file exception when that step fails, so an
 * instance that exists has passed that call. The calculation methods forward their arguments in
 * declared order to a static extern and pass back the native short result and out values without
 * inspecting them. The externs are static and the library is loaded once per process, so whatever
 * the path call sets up inside it is shared by every instance.
 */
using Tordalio.FluidData.Exceptions;
using System;
using System.Runtime.InteropServices;

namespace Tordalio.FluidData
{
    /// <summary>
    /// Sealed and internal, so it can only be created inside this assembly. It holds no instance
    /// fields, so everything an instance relies on after construction lives in the native library.
    /// </summary>
    internal sealed class Aserep32Functions : IAserepFunctions
    {

        /// <summary>
        /// The runtime resolves this library when the first extern in the class is called, not when
        /// the class loads. If the file cannot be found, that first call throws
        /// DllNotFoundException, and the constructor below is where that first call happens.
        /// </summary>
        const string aserepLibrary = "ASEREP32.Dll";
        #region Imports
        /// <summary>
        /// Every import here uses the same settings. ExactSpelling stops the runtime from probing A
        /// or W suffixed variants, so each EntryPoint string must equal the exported name exactly.
        /// StdCall must match the way the library was built, and a mismatch is not caught at
        /// compile time. LPStr sends each .NET string as a null-terminated ANSI copy, so characters
        /// the system code page cannot represent are altered on the way.
        /// </summary>
        [DllImport(aserepLibrary, EntryPoint = "set_fluid_path", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_Set_Fluid_Path([MarshalAs(UnmanagedType.LPStr)] string fluidPath);
        /// <summary>
        /// One of two imports with an int out value; the other is Phase_Tp. fluidArea, property and
        /// equationType are all marshaled as 32-bit integers, so the native prototype has to use
        /// the same width.
        /// </summary>
        [DllImport(aserepLibrary, EntryPoint = "fluid_equation_type", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_fluid_equation_type([MarshalAs(UnmanagedType.LPStr)] string refrigerant, int fluidArea, int property, out int equationType);
        /// <summary>
        /// Imports ending in _T take one temperature double and write one double result. The names
        /// of the out parameters only document the value, because the marshaler matches arguments
        /// by position and type alone.
        /// </summary>
        [DllImport(aserepLibrary, EntryPoint = "cond_B_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_cond_B_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double thermalConductivity);
        [DllImport(aserepLibrary, EntryPoint = "cond_C_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_cond_C_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double thermalConductivity);
        [DllImport(aserepLibrary, EntryPoint = "cond_D_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_cond_D_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double thermalConductivity);
        /// <summary>
        /// Imports ending in _Tv take temperature and then specific volume. Both are plain doubles,
        /// so swapping them still compiles and runs but hands the library the wrong quantities.
        /// </summary>
        [DllImport(aserepLibrary, EntryPoint = "cond_L_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_cond_L_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double thermalConductivity);
        [DllImport(aserepLibrary, EntryPoint = "cond_V_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_cond_V_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double thermalConductivity);
        [DllImport(aserepLibrary, EntryPoint = "cp_B_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_cp_B_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double cp);
        [DllImport(aserepLibrary, EntryPoint = "cp_C_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_cp_C_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double cp);
        [DllImport(aserepLibrary, EntryPoint = "cp_D_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_cp_D_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double cp);
        [DllImport(aserepLibrary, EntryPoint = "cp_L_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_cp_L_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double cp);
        [DllImport(aserepLibrary, EntryPoint = "cp_V_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_cp_V_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double cp);
        [DllImport(aserepLibrary, EntryPoint = "cv_B_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_cv_B_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double cv);
        [DllImport(aserepLibrary, EntryPoint = "cv_C_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_cv_C_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double cv);
        [DllImport(aserepLibrary, EntryPoint = "cv_D_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_cv_D_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double cv);
        [DllImport(aserepLibrary, EntryPoint = "cv_L_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_cv_L_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double cv);
        [DllImport(aserepLibrary, EntryPoint = "cv_V_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_cv_V_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double cv);
        [DllImport(aserepLibrary, EntryPoint = "h_B_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_h_B_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double enthalpy);
        [DllImport(aserepLibrary, EntryPoint = "h_C_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_h_C_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double enthalpy);
        [DllImport(aserepLibrary, EntryPoint = "h_D_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_h_D_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double enthalpy);
        [DllImport(aserepLibrary, EntryPoint = "h_L_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_h_L_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double enthalpy);
        /// <summary>
        /// The _px and _Tx imports take a quality value after a pressure or a temperature. Nothing
        /// on the managed side bounds it, so any limit on quality is applied inside the library.
        /// </summary>
        [DllImport(aserepLibrary, EntryPoint = "h_px", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_h_px([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double pressure, double quality, out double enthalpy);
        [DllImport(aserepLibrary, EntryPoint = "h_Tx", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_h_Tx([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double quality, out double enthalpy);
        [DllImport(aserepLibrary, EntryPoint = "h_V_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_h_V_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double enthalpy);
        [DllImport(aserepLibrary, EntryPoint = "s_B_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_s_B_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double entropy);
        [DllImport(aserepLibrary, EntryPoint = "s_C_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_s_C_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double entropy);
        [DllImport(aserepLibrary, EntryPoint = "s_D_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_s_D_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double entropy);
        [DllImport(aserepLibrary, EntryPoint = "s_L_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_s_L_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double entropy);
        [DllImport(aserepLibrary, EntryPoint = "s_px", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_s_px([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double pressure, double quality, out double entropy);
        [DllImport(aserepLibrary, EntryPoint = "s_Tx", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_s_Tx([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double quality, out double entropy);
        [DllImport(aserepLibrary, EntryPoint = "s_V_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_s_V_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double entropy);
        [DllImport(aserepLibrary, EntryPoint = "ka_B_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_ka_B_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double ka);
        [DllImport(aserepLibrary, EntryPoint = "ka_C_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_ka_C_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double ka);
        [DllImport(aserepLibrary, EntryPoint = "ka_D_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_ka_D_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double ka);
        [DllImport(aserepLibrary, EntryPoint = "ka_L_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_ka_L_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double ka);
        [DllImport(aserepLibrary, EntryPoint = "ka_V_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_ka_V_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double ka);
        [DllImport(aserepLibrary, EntryPoint = "p_B_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_p_B_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double pressure);
        [DllImport(aserepLibrary, EntryPoint = "p_C_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_p_C_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double pressure);
        /// <summary>
        /// Imports such as p_crit, pmax and pmin take only the refrigerant name. With no state
        /// input, their result can depend only on the fluid and on the library's own state.
        /// </summary>
        [DllImport(aserepLibrary, EntryPoint = "p_crit", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_p_crit([MarshalAs(UnmanagedType.LPStr)] string refrigerant, out double pressure);
        [DllImport(aserepLibrary, EntryPoint = "p_D_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_p_D_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double pressure);
        [DllImport(aserepLibrary, EntryPoint = "p_L_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_p_L_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double pressure);
        /// <summary>
        /// The export is named pmax while the wrapper below is p_max. Only the EntryPoint string
        /// links the two, so renaming the C# method is harmless, but editing the string breaks the
        /// binding on the first call.
        /// </summary>
        [DllImport(aserepLibrary, EntryPoint = "pmax", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_pmax([MarshalAs(UnmanagedType.LPStr)] string refrigerant, out double pressure);
        [DllImport(aserepLibrary, EntryPoint = "pmin", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_pmin([MarshalAs(UnmanagedType.LPStr)] string refrigerant, out double pressure);
        [DllImport(aserepLibrary, EntryPoint = "p_Tx", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_p_Tx([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double quality, out double pressure);
        [DllImport(aserepLibrary, EntryPoint = "p_V_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_p_V_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double pressure);
        [DllImport(aserepLibrary, EntryPoint = "sn_B_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_sn_B_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double sn);
        [DllImport(aserepLibrary, EntryPoint = "sn_C_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_sn_C_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double sn);
        [DllImport(aserepLibrary, EntryPoint = "sn_D_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_sn_D_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double sn);
        [DllImport(aserepLibrary, EntryPoint = "sn_L_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_sn_L_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double sn);
        [DllImport(aserepLibrary, EntryPoint = "sn_V_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_sn_V_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double sn);
        [DllImport(aserepLibrary, EntryPoint = "surf_B_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_surf_B_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double surfaceTension);
        [DllImport(aserepLibrary, EntryPoint = "surf_C_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_surf_C_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double surfaceTension);
        [DllImport(aserepLibrary, EntryPoint = "surf_D_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_surf_D_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double surfaceTension);
        [DllImport(aserepLibrary, EntryPoint = "surf_L_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_surf_L_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double surfaceTension);
        [DllImport(aserepLibrary, EntryPoint = "surf_V_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_surf_V_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double surfaceTension);
        [DllImport(aserepLibrary, EntryPoint = "T_B_p", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_T_B_p([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double pressure, out double temperature);
        [DllImport(aserepLibrary, EntryPoint = "T_C_p", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_T_C_p([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double pressure, out double temperature);
        [DllImport(aserepLibrary, EntryPoint = "T_crit", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_T_crit([MarshalAs(UnmanagedType.LPStr)] string refrigerant, out double temperature);
        [DllImport(aserepLibrary, EntryPoint = "T_D_p", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_T_D_p([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double pressure, out double temperature);
        [DllImport(aserepLibrary, EntryPoint = "Tmax", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_Tmax([MarshalAs(UnmanagedType.LPStr)] string refrigerant, out double temperature);
        [DllImport(aserepLibrary, EntryPoint = "Tmin", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_Tmin([MarshalAs(UnmanagedType.LPStr)] string refrigerant, out double temperature);
        [DllImport(aserepLibrary, EntryPoint = "Tmin_dew", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_Tmin_dew([MarshalAs(UnmanagedType.LPStr)] string refrigerant, out double temperature);
        [DllImport(aserepLibrary, EntryPoint = "Tmin_liq", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_Tmin_liq([MarshalAs(UnmanagedType.LPStr)] string refrigerant, out double temperature);
        [DllImport(aserepLibrary, EntryPoint = "T_px", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_T_px([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double pressure, double quality, out double temperature);
        [DllImport(aserepLibrary, EntryPoint = "T_L_pv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_T_L_pv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double pressure, double specifiVolume, out double temperature);
        [DllImport(aserepLibrary, EntryPoint = "T_V_pv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_T_V_pv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double pressure, double specifiVolume, out double temperature);
        /// <summary>
        /// Imports with two out doubles write temperature and specific volume in a single call, in
        /// that order. That order must match the native prototype, because each out slot is bound
        /// by position.
        /// </summary>
        [DllImport(aserepLibrary, EntryPoint = "Tv_L_ps", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_Tv_L_ps([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double pressure, double entropy, out double temperature, out double specificVolume);
        /// <summary>
        /// Enthalpy comes before pressure here, the opposite of the pressure-first order of
        /// Tv_L_ps. A caller who passes pressure first gets a wrong value, not an error.
        /// </summary>
        [DllImport(aserepLibrary, EntryPoint = "Tv_L_hp", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_Tv_L_hp([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double enthalpy, double pressure, out double temperature, out double specificVolume);
        [DllImport(aserepLibrary, EntryPoint = "Tv_L_hs", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_Tv_L_hs([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double enthalpy, double entropy, out double temperature, out double specificVolume);
        [DllImport(aserepLibrary, EntryPoint = "Tv_V_ps", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_Tv_V_ps([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double pressure, double entropy, out double temperature, out double specificVolume);
        [DllImport(aserepLibrary, EntryPoint = "Tv_V_hp", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_Tv_V_hp([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double enthalpy, double pressure, out double temperature, out double specificVolume);
        [DllImport(aserepLibrary, EntryPoint = "Tv_V_hs", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_Tv_V_hs([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double enthalpy, double entropy, out double temperature, out double specificVolume);
        [DllImport(aserepLibrary, EntryPoint = "v_B_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_v_B_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double specificVolume);
        [DllImport(aserepLibrary, EntryPoint = "v_crit", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_v_crit([MarshalAs(UnmanagedType.LPStr)] string refrigerant, out double specificVolume);
        [DllImport(aserepLibrary, EntryPoint = "v_D_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_v_D_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double specificVolume);
        [DllImport(aserepLibrary, EntryPoint = "vmax", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_vmax([MarshalAs(UnmanagedType.LPStr)] string refrigerant, out double specificVolume);
        [DllImport(aserepLibrary, EntryPoint = "vmin", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_vmin([MarshalAs(UnmanagedType.LPStr)] string refrigerant, out double specificVolume);
        [DllImport(aserepLibrary, EntryPoint = "v_Tx", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_v_Tx([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double quality, out double specificVolume);
        [DllImport(aserepLibrary, EntryPoint = "v_px", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_v_px([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double pressure, double quality, out double specificVolume);
        [DllImport(aserepLibrary, EntryPoint = "v_L_Tp", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_v_L_Tp([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double pressure, out double specificVolume);
        [DllImport(aserepLibrary, EntryPoint = "v_V_Tp", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_v_V_Tp([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double pressure, out double specificVolume);
        [DllImport(aserepLibrary, EntryPoint = "visc_B_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_visc_B_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double dynamicViscosity);
        [DllImport(aserepLibrary, EntryPoint = "visc_C_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_visc_C_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double dynamicViscosity);
        [DllImport(aserepLibrary, EntryPoint = "visc_D_T", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_visc_D_T([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, out double dynamicViscosity);
        [DllImport(aserepLibrary, EntryPoint = "visc_L_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_visc_L_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double dynamicViscosity);
        [DllImport(aserepLibrary, EntryPoint = "visc_V_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_visc_V_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double dynamicViscosity);
        /// <summary>
        /// h_Tv and the imports after it carry no phase letter in the exported name. They are
        /// wrapped below but are not declared in IAserepFunctions.
        /// </summary>
        [DllImport(aserepLibrary, EntryPoint = "h_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_h_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double enthalpy);
        [DllImport(aserepLibrary, EntryPoint = "s_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_s_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double entropy);
        [DllImport(aserepLibrary, EntryPoint = "p_Tv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_p_Tv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double specificVolume, out double pressure);
        [DllImport(aserepLibrary, EntryPoint = "T_D_s", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_T_D_s([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double entropy, out double temperature);
        [DllImport(aserepLibrary, EntryPoint = "T_pv", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_T_pv([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double pressure, double specificVolume, out double temperature);
        [DllImport(aserepLibrary, EntryPoint = "Tv_hp", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_Tv_hp([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double enthalpy, double pressure, out double temperature, out double specificVolume);
        [DllImport(aserepLibrary, EntryPoint = "v_Tp", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_v_Tp([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double pressure, out double specificVolume);
        /// <summary>
        /// The phase is written as a 32-bit int. What its values denote is defined inside the
        /// library, not in this class.
        /// </summary>
        [DllImport(aserepLibrary, EntryPoint = "Phase_Tp", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern short Aserep_Phase_Tp([MarshalAs(UnmanagedType.LPStr)] string refrigerant, double temperature, double pressure, out int phase);
        #endregion

        /// <summary>
        /// Calls Set_Fluid_Path at once, so a constructed instance has already handed its path to
        /// the library. Construction fails with the same exceptions that method throws, and a
        /// missing DLL first shows up here as well.
        /// </summary>
        public Aserep32Functions(string fluidPath)
        {
            Set_Fluid_Path(fluidPath);
        }

        /// <summary>
        /// Also public, so the path can be switched after construction. Whatever this sets up lives
        /// in the library, which all instances share, so a switch made through one instance can
        /// affect calls made through any other.
        /// </summary>
        public void Set_Fluid_Path(string fluidPath)
        {
            // The try covers two kinds of failure. One is a failure to load the DLL or bind the
            // entry point, which the runtime raises as an exception. The other is a nonzero native
            // result, which the next lines turn into an exception. Both end up in the same catch.
            try
            {
                // Only a zero return counts as success. Any other short value takes the failure
                // path, and a zero return leaves the method normally without touching the file
                // system.
                if (Aserep_Set_Fluid_Path(fluidPath) != 0)
                {
                    // This exception does not leave the method as thrown. The catch below receives
                    // it and decides again which type to raise.
                    throw new AserepFluidFileException("No access to fluid file");
                }
            }
            catch (Exception)
            {
                // Every caught failure is reclassified by File.Exists alone, which is false for a
                // null or empty path, a directory, or a file the process lacks permission to read.
                // Traced: file present and DLL missing gives AserepLoadingException; file absent
                // gives AserepFluidFileException whatever went wrong; file present with a nonzero
                // native return also gives AserepLoadingException.
                if (System.IO.File.Exists(fluidPath))
                {
                    // The caught exception has no variable, so it is dropped. Only the new
                    // exception type and its message reach the caller.
                    throw new AserepLoadingException("No access to refrigerant library");
                }else
                {
                    // Once an exception has been caught, a null, empty or missing path always ends
                    // here.
                    throw new AserepFluidFileException("No access to fluid file");
                }
            }
        }

        #region Implementation
        /// <summary>
        /// The two ints pass through unchanged. This method and Phase_Tp are the only wrappers
        /// whose out value is an int rather than a double.
        /// </summary>
        public short fluid_equation_type(string refrigerant, int fluidArea, int property, out int equationType)
        {
            return Aserep_fluid_equation_type(refrigerant, fluidArea, property, out equationType);
        }

        /// <summary>
        /// From here on the property wrappers do no null or range checks. Unlike Set_Fluid_Path,
        /// they do not inspect the returned short, so interpreting it is left to the caller.
        /// </summary>
        public short Cond_B_T(string refrigerant, double temperature, out double thermalConductivity)
        {
            return Aserep_cond_B_T(refrigerant, temperature, out thermalConductivity);
        }

        public short Cond_C_T(string refrigerant, double temperature, out double thermalConductivity)
        {
            return Aserep_cond_C_T(refrigerant, temperature, out thermalConductivity);
        }

        public short Cond_D_T(string refrigerant, double temperature, out double thermalConductivity)
        {
            return Aserep_cond_D_T(refrigerant, temperature, out thermalConductivity);
        }

        /// <summary>
        /// Temperature and specific volume go to the import in that order. No check ties the
        /// specific volume to the temperature, so an inconsistent pair is passed on for the library
        /// to handle.
        /// </summary>
        public short Cond_L_Tv(string refrigerant, double temperature, double specificVolume, out double thermalConductivity)
        {
            return Aserep_cond_L_Tv(refrigerant, temperature,specificVolume, out thermalConductivity);
        }

        public short Cond_V_Tv(string refrigerant, double temperature, double specificVolume, out double thermalConductivity)
        {
            return Aserep_cond_V_Tv(refrigerant, temperature,specificVolume, out thermalConductivity);
        }

        /// <summary>
        /// The wrapper and the import differ only by the Aserep_ prefix. Without it, the static
        /// extern and this instance method would have identical signatures and could not both be
        /// declared in the class.
        /// </summary>
        public short cp_B_T(string refrigerant, double temperature, out double cp)
        {
            return Aserep_cp_B_T(refrigerant, temperature, out cp);
        }

        public short cp_C_T(string refrigerant, double temperature, out double cp)
        {
            return Aserep_cp_C_T(refrigerant, temperature, out cp);
        }

        public short cp_D_T(string refrigerant, double temperature, out double cp)
        {
            return Aserep_cp_D_T(refrigerant, temperature, out cp);
        }

        public short cp_L_Tv(string refrigerant, double temperature, double specificVolume, out double cp)
        {
            return Aserep_cp_L_Tv(refrigerant, temperature, specificVolume, out cp);
        }

        public short cp_V_Tv(string refrigerant, double temperature, double specificVolume, out double cp)
        {
            return Aserep_cp_V_Tv(refrigerant, temperature, specificVolume, out cp);
        }

        /// <summary>
        /// The out value is assigned by the native write through the marshaler. If the call throws
        /// instead, the exception goes straight to the caller, because nothing here catches it.
        /// </summary>
        public short cv_B_T(string refrigerant, double temperature, out double cv)
        {
            return Aserep_cv_B_T(refrigerant, temperature, out cv);
        }

        public short cv_C_T(string refrigerant, double temperature, out double cv)
        {
            return Aserep_cv_C_T(refrigerant, temperature, out cv);
        }

        public short cv_D_T(string refrigerant, double temperature, out double cv)
        {
            return Aserep_cv_D_T(refrigerant, temperature, out cv);
        }

        public short cv_L_Tv(string refrigerant, double temperature, double specificVolume, out double cv)
        {
            return Aserep_cv_L_Tv(refrigerant, temperature, specificVolume, out cv);
        }

        public short cv_V_Tv(string refrigerant, double temperature, double specificVolume, out double cv)
        {
            return Aserep_cv_V_Tv(refrigerant, temperature, specificVolume, out cv);
        }

        /// <summary>
        /// Has the same single-temperature shape as the cond, cp and cv methods. If the library
        /// lacked h_B_T, the EntryPointNotFoundException would appear on the first call of this
        /// method, not at construction, because entry points are bound lazily.
        /// </summary>
        public short h_B_T(string refrigerant, double temperature, out double enthalpy)
        {
            return Aserep_h_B_T(refrigerant, temperature, out enthalpy);
        }

        public short h_C_T(string refrigerant, double temperature, out double enthalpy)
        {
            return Aserep_h_C_T(refrigerant, temperature, out enthalpy);
        }

        public short h_D_T(string refrigerant, double temperature, out double enthalpy)
        {
            return Aserep_h_D_T(refrigerant, temperature, out enthalpy);
        }

        public short h_L_Tv(string refrigerant, double temperature, double specificVolume, out double enthalpy)
        {
            return Aserep_h_L_Tv(refrigerant, temperature, specificVolume, out enthalpy);
        }

        /// <summary>
        /// Pressure comes first and quality second, matching the import. h_Tx below takes the same
        /// quality argument after a temperature instead.
        /// </summary>
        public short h_px(string refrigerant, double pressure, double quality, out double enthalpy)
        {
            return Aserep_h_px(refrigerant, pressure,quality, out enthalpy);
        }

        public short h_Tx(string refrigerant, double temperature, double quality, out double enthalpy)
        {
            return Aserep_h_Tx(refrigerant, temperature,quality, out enthalpy);
        }

        public short h_V_Tv(string refrigerant, double temperature, double specificVolume, out double enthalpy)
        {
            return Aserep_h_V_Tv(refrigerant, temperature, specificVolume, out enthalpy);
        }

        /// <summary>
        /// Same one-temperature, one-result pattern as h_B_T, but it writes entropy.
        /// </summary>
        public short s_B_T(string refrigerant, double temperature, out double entropy)
        {
            return Aserep_s_B_T(refrigerant, temperature, out entropy);
        }

        public short s_C_T(string refrigerant, double temperature, out double entropy)
        {
            return Aserep_s_C_T(refrigerant, temperature, out entropy);
        }

        public short s_D_T(string refrigerant, double temperature, out double entropy)
        {
            return Aserep_s_D_T(refrigerant, temperature, out entropy);
        }

        public short s_L_Tv(string refrigerant, double temperature, double specificVolume, out double entropy)
        {
            return Aserep_s_L_Tv(refrigerant, temperature, specificVolume, out entropy);
        }

        /// <summary>
        /// Pressure and quality pass straight through. Any bound on quality is applied inside the
        /// library, since none is applied here.
        /// </summary>
        public short s_px(string refrigerant, double pressure, double quality, out double entropy)
        {
            return Aserep_s_px(refrigerant, pressure,quality, out entropy);
        }

        public short s_Tx(string refrigerant, double temperature, double quality, out double entropy)
        {
            return Aserep_s_Tx(refrigerant, temperature,quality, out entropy);
        }

        public short s_V_Tv(string refrigerant, double temperature, double specificVolume, out double entropy)
        {
            return Aserep_s_V_Tv(refrigerant, temperature, specificVolume, out entropy);
        }

        /// <summary>
        /// The interface and this method call the out value kappa, while the import calls it ka.
        /// The mismatch does not matter, because marshaling binds by position.
        /// </summary>
        public short Ka_B_T(string refrigerant, double temperature, out double kappa)
        {
            return Aserep_ka_B_T(refrigerant, temperature, out kappa);
        }

        public short Ka_C_T(string refrigerant, double temperature, out double kappa)
        {
            return Aserep_ka_C_T(refrigerant, temperature, out kappa);
        }

        public short Ka_D_T(string refrigerant, double temperature, out double kappa)
        {
            return Aserep_ka_D_T(refrigerant, temperature, out kappa);
        }

        public short Ka_L_Tv(string refrigerant, double temperature, double specificVolume, out double kappa)
        {
            return Aserep_ka_L_Tv(refrigerant, temperature,specificVolume, out kappa);
        }

        public short Ka_V_Tv(string refrigerant, double temperature, double specificVolume, out double kappa)
        {
            return Aserep_ka_V_Tv(refrigerant, temperature,specificVolume, out kappa);
        }

        /// <summary>
        /// Temperature in, pressure out. T_B_p further down goes the other way through its own
        /// export.
        /// </summary>
        public short p_B_T(string refrigerant, double temperature, out double pressure)
        {
            return Aserep_p_B_T(refrigerant, temperature, out pressure);
        }

        public short p_C_T(string refrigerant, double temperature, out double pressure)
        {
            return Aserep_p_C_T(refrigerant, temperature, out pressure);
        }

        /// <summary>
        /// Takes no state input, only the refrigerant name. T_crit and v_crit below follow the same
        /// pattern.
        /// </summary>
        public short p_crit(string refrigerant, out double pressure)
        {
            return Aserep_p_crit(refrigerant, out pressure);
        }

        public short p_D_T(string refrigerant, double temperature, out double pressure)
        {
            return Aserep_p_D_T(refrigerant, temperature, out pressure);
        }

        public short p_L_Tv(string refrigerant, double temperature, double specificVolume, out double pressure)
        {
            return Aserep_p_L_Tv(refrigerant, temperature,specificVolume, out pressure);
        }

        /// <summary>
        /// Wraps the export pmax; the underscore exists only in the C# name. p_min below likewise
        /// wraps pmin.
        /// </summary>
        public short p_max(string refrigerant, out double pressure)
        {
            return Aserep_pmax(refrigerant, out pressure);
        }

        public short p_min(string refrigerant, out double pressure)
        {
            return Aserep_pmin(refrigerant, out pressure);
        }

        public short p_Tx(string refrigerant, double temperature, double quality, out double pressure)
        {
            return Aserep_p_Tx(refrigerant, temperature,quality, out pressure);
        }

        public short p_V_Tv(string refrigerant, double temperature, double specificVolume, out double pressure)
        {
            return Aserep_p_V_Tv(refrigerant, temperature,specificVolume, out pressure);
        }

        /// <summary>
        /// Renamed in the same way as the Ka methods: the import calls the out parameter sn and
        /// this wrapper calls it soundSpeed, and only its position reaches the marshaler.
        /// </summary>
        public short Sn_B_T(string refrigerant, double temperature, out double soundSpeed)
        {
            return Aserep_sn_B_T(refrigerant, temperature, out soundSpeed);
        }

        public short Sn_C_T(string refrigerant, double temperature, out double soundSpeed)
        {
            return Aserep_sn_C_T(refrigerant, temperature, out soundSpeed);
        }

        public short Sn_D_T(string refrigerant, double temperature, out double soundSpeed)
        {
            return Aserep_sn_D_T(refrigerant, temperature, out soundSpeed);
        }

        public short Sn_L_Tv(string refrigerant, double temperature, double specificVolume, out double soundSpeed)
        {
            return Aserep_sn_L_Tv(refrigerant, temperature,specificVolume, out soundSpeed);
        }

        public short Sn_V_Tv(string refrigerant, double temperature, double specificVolume, out double soundSpeed)
        {
            return Aserep_sn_V_Tv(refrigerant, temperature,specificVolume, out soundSpeed);
        }

        /// <summary>
        /// Surface tension comes through the same single-temperature shape. Here the out name
        /// surfaceTension matches the import, unlike in the Ka and Sn methods.
        /// </summary>
        public short Surf_B_T(string refrigerant, double temperature, out double surfaceTension)
        {
            return Aserep_surf_B_T(refrigerant, temperature, out surfaceTension);
        }

        public short Surf_C_T(string refrigerant, double temperature, out double surfaceTension)
        {
            return Aserep_surf_C_T(refrigerant, temperature, out surfaceTension);
        }

        public short Surf_D_T(string refrigerant, double temperature, out double surfaceTension)
        {
            return Aserep_surf_D_T(refrigerant, temperature, out surfaceTension);
        }

        public short Surf_L_Tv(string refrigerant, double temperature, double specificVolume, out double surfaceTension)
        {
            return Aserep_surf_L_Tv(refrigerant, temperature,specificVolume, out surfaceTension);
        }

        public short Surf_V_Tv(string refrigerant, double temperature, double specificVolume, out double surfaceTension)
        {
            return Aserep_surf_V_Tv(refrigerant, temperature,specificVolume, out surfaceTension);
        }

        /// <summary>
        /// Reverses the direction of the _T family, taking pressure in and returning temperature,
        /// but keeps the same one-double-in, one-double-out shape.
        /// </summary>
        public short T_B_p(string refrigerant, double pressure, out double temperature)
        {
            return Aserep_T_B_p(refrigerant, pressure, out temperature);
        }

        public short T_C_p(string refrigerant, double pressure, out double temperature)
        {
            return Aserep_T_C_p(refrigerant, pressure, out temperature);
        }

        public short T_crit(string refrigerant, out double temperature)
        {
            return Aserep_T_crit(refrigerant, out temperature);
        }

        public short T_D_p(string refrigerant, double pressure, out double temperature)
        {
            return Aserep_T_D_p(refrigerant, pressure, out temperature);
        }

        /// <summary>
        /// Wraps the export Tmax. T_min, T_min_dew and T_min_liq below bind Tmin, Tmin_dew and
        /// Tmin_liq in the same way, and each takes only the refrigerant.
        /// </summary>
        public short T_max(string refrigerant, out double temperature)
        {
            return Aserep_Tmax(refrigerant, out temperature);
        }

        public short T_min(string refrigerant, out double temperature)
        {
            return Aserep_Tmin(refrigerant, out temperature);
        }

        public short T_min_dew(string refrigerant, out double temperature)
        {
            return Aserep_Tmin_dew(refrigerant, out temperature);
        }

        public short T_min_liq(string refrigerant, out double temperature)
        {
            return Aserep_Tmin_liq(refrigerant, out temperature);
        }

        /// <summary>
        /// Pressure and quality give a temperature. The export is named T_px like the method, so
        /// the Aserep_ prefix is the only difference.
        /// </summary>
        public short T_px(string refrigerant, double pressure, double quality, out double temperature)
        {
            return Aserep_T_px(refrigerant, pressure,quality, out temperature);
        }

        /// <summary>
        /// Pressure comes before specific volume, the reverse of the temperature-first _Tv methods.
        /// Mixing up the two orders still compiles, because every argument is a double.
        /// </summary>
        public short T_L_pv(string refrigerant, double pressure, double specificVolume, out double temperature)
        {
            return Aserep_T_L_pv(refrigerant, pressure,specificVolume, out temperature);
        }

        public short T_V_pv(string refrigerant, double pressure, double specificVolume, out double temperature)
        {
            return Aserep_T_V_pv(refrigerant, pressure,specificVolume, out temperature);
        }

        /// <summary>
        /// Fills both temperature and specificVolume from one native call. C# requires both out
        /// values to be assigned before the method returns, and the extern call does that through
        /// the marshaler.
        /// </summary>
        public short Tv_L_ps(string refrigerant, double pressure, double entropy, out double temperature, out double specificVolume)
        {
            return Aserep_Tv_L_ps(refrigerant, pressure,entropy, out temperature, out specificVolume);

        }

        /// <summary>
        /// Enthalpy first, then pressure, matching Aserep_Tv_L_hp. Tv_hp further down takes the
        /// same order, but its export has no phase letter.
        /// </summary>
        public short Tv_L_hp(string refrigerant, double enthalpy, double pressure, out double temperature, out double specificVolume)
        {
            return Aserep_Tv_L_hp(refrigerant, enthalpy,pressure, out temperature, out specificVolume);

        }

        /// <summary>
        /// The two inputs are enthalpy and entropy, with no pressure or temperature, and both
        /// outputs come back together.
        /// </summary>
        public short Tv_L_hs(string refrigerant, double enthalpy, double entropy, out double temperature, out double specificVolume)
        {
            return Aserep_Tv_L_hs(refrigerant, enthalpy,entropy, out temperature, out specificVolume);

        }

        public short Tv_V_ps(string refrigerant, double pressure, double entropy, out double temperature, out double specificVolume)
        {
            return Aserep_Tv_V_ps(refrigerant, pressure,entropy, out temperature, out specificVolume);

        }

        public short Tv_V_hp(string refrigerant, double enthalpy, double pressure, out double temperature, out double specificVolume)
        {
            return Aserep_Tv_V_hp(refrigerant, enthalpy,pressure, out temperature, out specificVolume);
        }

        public short Tv_V_hs(string refrigerant, double enthalpy, double entropy, out double temperature, out double specificVolume)
        {
            return Aserep_Tv_V_hs(refrigerant, enthalpy,entropy, out temperature, out specificVolume);
        }

        public short v_B_T(string refrigerant, double temperature, out double specificVolume)
        {
            return Aserep_v_B_T(refrigerant, temperature, out specificVolume);
        }

        /// <summary>
        /// Like p_crit and T_crit, this takes only the refrigerant name.
        /// </summary>
        public short v_crit(string refrigerant, out double specificVolume)
        {
            return Aserep_v_crit(refrigerant, out specificVolume);
        }

        public short v_D_T(string refrigerant, double temperature, out double specificVolume)
        {
            return Aserep_v_D_T(refrigerant, temperature,  out specificVolume);
        }

        /// <summary>
        /// Wraps the export vmax. v_min below wraps vmin, and both take only the refrigerant.
        /// </summary>
        public short v_max(string refrigerant, out double specificVolume)
        {
            return Aserep_vmax(refrigerant,   out specificVolume);
        }

        public short v_min(string refrigerant,  out double specificVolume)
        {
            return Aserep_vmin(refrigerant,   out specificVolume);
        }

        /// <summary>
        /// Temperature, then quality. v_px below takes pressure, then quality, so the two differ
        /// only in what their first double means.
        /// </summary>
        public short v_Tx(string refrigerant, double temperature, double quality, out double specificVolume)
        {
            return Aserep_v_Tx(refrigerant, temperature,quality,   out specificVolume);
        }

        public short v_px(string refrigerant, double pressure,   double quality, out double specificVolume)
        {
            return Aserep_v_px(refrigerant, pressure, quality,out specificVolume);
        }

        /// <summary>
        /// Temperature comes before pressure, the reverse of the pressure-first _pv methods. Both
        /// values reach the import unchanged.
        /// </summary>
        public short v_L_Tp(string refrigerant, double temperature, double pressure,  out double specificVolume)
        {
            return Aserep_v_L_Tp(refrigerant, temperature, pressure, out specificVolume);
        }

        public short v_V_Tp(string refrigerant, double temperature,double pressure,   out double specificVolume)
        {
            return Aserep_v_V_Tp(refrigerant, temperature,pressure, out specificVolume);
        }

        /// <summary>
        /// The Visc methods are the last of the property groups that IAserepFunctions also
        /// declares.
        /// </summary>
        public short Visc_B_T(string refrigerant, double temperature, out double dynamicViscosity)
        {
            return Aserep_visc_B_T(refrigerant, temperature, out dynamicViscosity);
        }

        public short Visc_C_T(string refrigerant, double temperature, out double dynamicViscosity)
        {
            return Aserep_visc_C_T(refrigerant, temperature, out dynamicViscosity);
        }

        public short Visc_D_T(string refrigerant, double temperature, out double dynamicViscosity)
        {
            return Aserep_visc_D_T(refrigerant, temperature, out dynamicViscosity);
        }

        public short Visc_L_Tv(string refrigerant, double temperature, double specificVolume, out double dynamicViscosity)
        {
            return Aserep_visc_L_Tv(refrigerant, temperature,specificVolume, out dynamicViscosity);
        }

        public short Visc_V_Tv(string refrigerant, double temperature, double specificVolume, out double dynamicViscosity)
        {
            return Aserep_visc_V_Tv(refrigerant, temperature,specificVolume, out dynamicViscosity);
        }
        public short library_Version(out char version)
        {
            throw new NotImplementedException();
        }

        public short fluid_file_gui_version(string refrigerant, out char version)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not declared in IAserepFunctions, so code that holds only the interface cannot reach it.
        /// This method and the others after it need a reference typed as Aserep32Functions.
        /// </summary>
        public short h_Tv(string refrigerant, double temperature, double specificVolume, out double enthalpy)
        {
            return Aserep_h_Tv(refrigerant, temperature, specificVolume, out enthalpy);
        }

        public short s_Tv(string refrigerant, double temperature, double specificVolume, out double entropy)
        {
            return Aserep_s_Tv(refrigerant, temperature, specificVolume, out entropy);
        }

        public short p_Tv(string refrigerant, double temperature, double specificVolume, out double pressure)
        {
            return Aserep_p_Tv(refrigerant, temperature, specificVolume, out pressure);
        }

        /// <summary>
        /// Entropy in, temperature out. This is the only wrapper whose sole input is entropy.
        /// </summary>
        public short T_D_s(string refrigerant, double entropy, out double temperature)
        {
            return Aserep_T_D_s(refrigerant, entropy, out temperature);
        }

        public short T_pv(string refrigerant, double pressure, double specificVolume, out double temperature)
        {
            return Aserep_T_pv(refrigerant, pressure, specificVolume, out temperature);
        }

        /// <summary>
        /// Takes the same argument order and returns the same two outputs as Tv_L_hp and Tv_V_hp,
        /// but binds the export Tv_hp, which has no phase letter.
        /// </summary>
        public short Tv_hp(string refrigerant, double enthalpy, double pressure, out double temperature, out double specificVolume)
        {
            return Aserep_Tv_hp(refrigerant, enthalpy, pressure, out temperature, out specificVolume);
        }

        /// <summary>
        /// Temperature, then pressure, the same order as v_L_Tp and v_V_Tp, but bound to the export
        /// v_Tp.
        /// </summary>
        public short v_Tp(string refrigerant, double temperature, double pressure, out double specificVolume)
        {
            return Aserep_v_Tp(refrigerant, temperature, pressure, out specificVolume);
        }

        /// <summary>
        /// The phase comes back as the raw int the library wrote. No mapping or range check is
        /// applied here.
        /// </summary>
        public short Phase_Tp(string refrigerant, double temperature, double pressure, out int phase)
        {
            return Aserep_Phase_Tp(refrigerant, temperature, pressure, out phase);
        }
        #endregion
    }
}
