/*
 * Exposes a native library's refrigerant property routines to managed code through the
 * IAserepFunctions interface. Each private static extern binds one exported routine by its exact
 * entry-point name. Each public method passes its arguments to one extern in the same order and
 * returns that extern's short status unchanged, with results coming back through out parameters.
 * Set_Fluid_Path holds the only logic, and the constructor runs it first, so an instance exists
 * only after the library has accepted a fluid path. The externs are static and the class has no
 * fields, so every instance calls the same loaded library.
 */
using System.Runtime.InteropServices;
using Tordalio.FluidData.Exceptions;

namespace Tordalio.FluidData;

/// <summary>
/// Sealed and internal, so code outside this assembly can reach these routines only through
/// IAserepFunctions. Another implementation of that interface can therefore be substituted without
/// callers changing.
/// </summary>
internal sealed class Aserep64Functions : IAserepFunctions
{
    /// <summary>
    /// Every DllImport in the class uses this library name. The runtime resolves it with its normal
    /// native search the first time any extern is invoked, not when the class loads. A missing or
    /// wrong-architecture file therefore surfaces as an exception from that first call, and the
    /// constructor always makes that call.
    /// </summary>
    private const string aserepLibrary = @"ASEREP64.Dll";

    /* Initialisation and library info */
    /* =============================   */
    [DllImport(aserepLibrary, EntryPoint = "set_fluid_path", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_Set_Fluid_Path(string fluidPath);

    /* Basic access functions */
    /* ======================= */
    [DllImport(aserepLibrary, EntryPoint = "fluid_equation_type", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_fluid_equation_type(string refrigerant, int fluidArea, int property, out int equationType);

    /* Auxiliary functions */
    [DllImport(aserepLibrary, EntryPoint = "cond_B_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_cond_B_T(string refrigerant, double temperature, out double thermalConductivity);

    /// <summary>
    /// Same shape as the cond_B_T import above: one temperature in, one double out, a short status
    /// back. The runtime checks only that the export name exists, not its signature. Changing a
    /// managed parameter type or reordering parameters still binds, but passes the native routine
    /// values it does not expect.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "cond_C_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_cond_C_T(string refrigerant, double temperature, out double thermalConductivity);

    /// <summary>
    /// The third single-input conductivity import. Only the EntryPoint string separates it from
    /// cond_B_T and cond_C_T, so copying a line and forgetting to edit that string would silently
    /// call the wrong routine.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "cond_D_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_cond_D_T(string refrigerant, double temperature, out double thermalConductivity);

    /// <summary>
    /// Two-input form. The native routine receives temperature and then specificVolume by position,
    /// so this order must match the export's own parameter order exactly.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "cond_L_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_cond_L_Tv(string refrigerant, double temperature, double specificVolume, out double thermalConductivity);

    /// <summary>
    /// Mirrors cond_L_Tv argument for argument. The L and V imports differ only in the export they
    /// bind, so keep both signatures identical when editing either one.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "cond_V_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_cond_V_Tv(string refrigerant, double temperature, double specificVolume, out double thermalConductivity);

    /// <summary>
    /// The cp, cv, h, s, ka, p, sn, surf, v and visc groups repeat the cond pattern with the same
    /// suffixes. Each out double reaches the native side as a pointer to the caller's variable, and
    /// the routine writes its result through that pointer.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "cp_B_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_cp_B_T(string refrigerant, double temperature, out double cp);

    /// <summary>
    /// Single temperature input. The returned short is the routine's own status, and nothing in
    /// this class interprets it for this import.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "cp_C_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_cp_C_T(string refrigerant, double temperature, out double cp);

    [DllImport(aserepLibrary, EntryPoint = "cp_D_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_cp_D_T(string refrigerant, double temperature, out double cp);

    /// <summary>
    /// Takes temperature and specificVolume in that order. A caller that swaps them still compiles,
    /// because both are double.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "cp_L_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_cp_L_Tv(string refrigerant, double temperature, double specificVolume, out double cp);

    [DllImport(aserepLibrary, EntryPoint = "cp_V_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_cp_V_Tv(string refrigerant, double temperature, double specificVolume, out double cp);

    /// <summary>
    /// CharSet.Ansi makes the refrigerant name cross the boundary as a null-terminated single-byte
    /// string in the system ANSI code page. Characters that code page cannot represent are
    /// substituted before the native side sees the name.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "cv_B_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_cv_B_T(string refrigerant, double temperature, out double cv);

    [DllImport(aserepLibrary, EntryPoint = "cv_C_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_cv_C_T(string refrigerant, double temperature, out double cv);

    /// <summary>
    /// Like the other single-input imports, this one marshals the refrigerant name anew on every
    /// call. Repeated calls with the same fluid each pay that conversion.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "cv_D_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_cv_D_T(string refrigerant, double temperature, out double cv);

    [DllImport(aserepLibrary, EntryPoint = "cv_L_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_cv_L_Tv(string refrigerant, double temperature, double specificVolume, out double cv);

    [DllImport(aserepLibrary, EntryPoint = "cv_V_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_cv_V_Tv(string refrigerant, double temperature, double specificVolume, out double cv);

    /// <summary>
    /// ExactSpelling = true stops the runtime from also probing A- or W-suffixed variants of the
    /// entry point. The export must therefore be named exactly as written here, including case.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "h_B_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_h_B_T(string refrigerant, double temperature, out double enthalpy);

    [DllImport(aserepLibrary, EntryPoint = "h_C_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_h_C_T(string refrigerant, double temperature, out double enthalpy);

    [DllImport(aserepLibrary, EntryPoint = "h_D_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_h_D_T(string refrigerant, double temperature, out double enthalpy);

    /// <summary>
    /// Two-input enthalpy form, with temperature first and specificVolume second, matching every
    /// other L_Tv import in this class.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "h_L_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_h_L_Tv(string refrigerant, double temperature, double specificVolume, out double enthalpy);

    /// <summary>
    /// Pressure-and-quality form. Pressure is the first numeric argument here, whereas h_Tx below
    /// takes temperature first; both end with the enthalpy output.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "h_px", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_h_px(string refrigerant, double pressure, double quality, out double enthalpy);

    /// <summary>
    /// Same argument layout as h_px, except that the first double is a temperature. All three
    /// doubles are passed by value, so only the final out parameter is written back.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "h_Tx", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_h_Tx(string refrigerant, double temperature, double quality, out double enthalpy);

    [DllImport(aserepLibrary, EntryPoint = "h_V_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_h_V_Tv(string refrigerant, double temperature, double specificVolume, out double enthalpy);

    /// <summary>
    /// CallingConvention.StdCall governs stack cleanup only in a 32-bit process. In a 64-bit
    /// process the runtime uses the single platform convention and ignores this setting.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "s_B_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_s_B_T(string refrigerant, double temperature, out double entropy);

    [DllImport(aserepLibrary, EntryPoint = "s_C_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_s_C_T(string refrigerant, double temperature, out double entropy);

    [DllImport(aserepLibrary, EntryPoint = "s_D_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_s_D_T(string refrigerant, double temperature, out double entropy);

    [DllImport(aserepLibrary, EntryPoint = "s_L_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_s_L_Tv(string refrigerant, double temperature, double specificVolume, out double entropy);

    /// <summary>
    /// Pressure then quality, the same order as h_px. The two routines differ only in the property
    /// they return.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "s_px", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_s_px(string refrigerant, double pressure, double quality, out double entropy);

    /// <summary>
    /// Temperature then quality, paralleling h_Tx. Keeping the pairs aligned lets callers switch
    /// between enthalpy and entropy without reordering arguments.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "s_Tx", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_s_Tx(string refrigerant, double temperature, double quality, out double entropy);

    [DllImport(aserepLibrary, EntryPoint = "s_V_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_s_V_Tv(string refrigerant, double temperature, double specificVolume, out double entropy);

    /// <summary>
    /// The export is the lower-case ka, while the public wrapper is Ka_B_T. That works because the
    /// EntryPoint attribute, not the method name, selects the export.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "ka_B_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_ka_B_T(string refrigerant, double temperature, out double ka);

    [DllImport(aserepLibrary, EntryPoint = "ka_C_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_ka_C_T(string refrigerant, double temperature, out double ka);

    [DllImport(aserepLibrary, EntryPoint = "ka_D_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_ka_D_T(string refrigerant, double temperature, out double ka);

    /// <summary>
    /// Temperature and specificVolume input, like the other L_Tv imports. The out parameter is
    /// named ka here and kappa in the wrapper, which makes no difference at the boundary.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "ka_L_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_ka_L_Tv(string refrigerant, double temperature, double specificVolume, out double ka);

    [DllImport(aserepLibrary, EntryPoint = "ka_V_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_ka_V_Tv(string refrigerant, double temperature, double specificVolume, out double ka);

    /// <summary>
    /// Pressure output from a single temperature input. T_B_p further down swaps these roles.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "p_B_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_p_B_T(string refrigerant, double temperature, out double pressure);

    [DllImport(aserepLibrary, EntryPoint = "p_C_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_p_C_T(string refrigerant, double temperature, out double pressure);

    /// <summary>
    /// Takes the refrigerant name alone. Its result can therefore depend only on the fluid and on
    /// whatever the library holds from set_fluid_path, never on a state supplied by the caller.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "p_crit", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_p_crit(string refrigerant, out double pressure);

    [DllImport(aserepLibrary, EntryPoint = "p_D_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_p_D_T(string refrigerant, double temperature, out double pressure);

    [DllImport(aserepLibrary, EntryPoint = "p_L_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_p_L_Tv(string refrigerant, double temperature, double specificVolume, out double pressure);

    /// <summary>
    /// The export name pmax has no underscore, while the public method p_max adds one. When tracing
    /// a call into the library, search for the EntryPoint string rather than the method name.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "pmax", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_pmax(string refrigerant, out double pressure);

    /// <summary>
    /// Parameterless apart from the refrigerant, like pmax. The wrapper renames it p_min.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "pmin", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_pmin(string refrigerant, out double pressure);

    /// <summary>
    /// Temperature and quality in, pressure out. The order matches h_Tx and s_Tx.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "p_Tx", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_p_Tx(string refrigerant, double temperature, double quality, out double pressure);

    [DllImport(aserepLibrary, EntryPoint = "p_V_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_p_V_Tv(string refrigerant, double temperature, double specificVolume, out double pressure);

    /// <summary>
    /// The sn imports return their value in an out double named sn. The wrappers rename it
    /// soundSpeed, which does not change the marshalled value.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "sn_B_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_sn_B_T(string refrigerant, double temperature, out double sn);

    [DllImport(aserepLibrary, EntryPoint = "sn_C_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_sn_C_T(string refrigerant, double temperature, out double sn);

    [DllImport(aserepLibrary, EntryPoint = "sn_D_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_sn_D_T(string refrigerant, double temperature, out double sn);

    [DllImport(aserepLibrary, EntryPoint = "sn_L_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_sn_L_Tv(string refrigerant, double temperature, double specificVolume, out double sn);

    [DllImport(aserepLibrary, EntryPoint = "sn_V_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_sn_V_Tv(string refrigerant, double temperature, double specificVolume, out double sn);

    /// <summary>
    /// The surf group follows the same five suffixes as cond. Its out parameter name is the only
    /// signature difference from the other groups.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "surf_B_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_surf_B_T(string refrigerant, double temperature, out double surfaceTension);

    [DllImport(aserepLibrary, EntryPoint = "surf_C_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_surf_C_T(string refrigerant, double temperature, out double surfaceTension);

    [DllImport(aserepLibrary, EntryPoint = "surf_D_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_surf_D_T(string refrigerant, double temperature, out double surfaceTension);

    [DllImport(aserepLibrary, EntryPoint = "surf_L_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_surf_L_Tv(string refrigerant, double temperature, double specificVolume, out double surfaceTension);

    [DllImport(aserepLibrary, EntryPoint = "surf_V_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_surf_V_Tv(string refrigerant, double temperature, double specificVolume, out double surfaceTension);

    /// <summary>
    /// Swaps the roles seen in p_B_T: pressure is the input and temperature the output.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "T_B_p", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_T_B_p(string refrigerant, double pressure, out double temperature);

    [DllImport(aserepLibrary, EntryPoint = "T_C_p", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_T_C_p(string refrigerant, double pressure, out double temperature);

    /// <summary>
    /// Another name-only query, with a temperature output. Its wrapper keeps the export's own name,
    /// T_crit.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "T_crit", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_T_crit(string refrigerant, out double temperature);

    [DllImport(aserepLibrary, EntryPoint = "T_D_p", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_T_D_p(string refrigerant, double pressure, out double temperature);

    /// <summary>
    /// The export is Tmax and the wrapper is T_max. The same underscore is added to Tmin, Tmin_dew
    /// and Tmin_liq.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "Tmax", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_Tmax(string refrigerant, out double temperature);

    [DllImport(aserepLibrary, EntryPoint = "Tmin", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_Tmin(string refrigerant, out double temperature);

    /// <summary>
    /// One of three minimum-temperature exports that take only the refrigerant name, alongside Tmin
    /// and Tmin_liq.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "Tmin_dew", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_Tmin_dew(string refrigerant, out double temperature);

    [DllImport(aserepLibrary, EntryPoint = "Tmin_liq", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_Tmin_liq(string refrigerant, out double temperature);

    /// <summary>
    /// Pressure first, then quality. This is the reverse of p_Tx, which takes temperature first.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "T_px", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_T_px(string refrigerant, double pressure, double quality, out double temperature);

    /// <summary>
    /// The parameter is spelled specifiVolume here, while other imports use specificVolume. Extern
    /// parameter names play no part in marshalling; only position and type matter.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "T_L_pv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_T_L_pv(string refrigerant, double pressure, double specifiVolume, out double temperature);

    [DllImport(aserepLibrary, EntryPoint = "T_V_pv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_T_V_pv(string refrigerant, double pressure, double specifiVolume, out double temperature);

    /// <summary>
    /// The first import with two out parameters. The native routine fills temperature and
    /// specificVolume through separate pointers, so both must stay out double and in this order.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "Tv_L_ps", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_Tv_L_ps(string refrigerant, double pressure, double entropy, out double temperature, out double specificVolume);

    /// <summary>
    /// Input order is enthalpy then pressure, the reverse of the pressure-first order in Tv_L_ps. A
    /// caller passing pressure first still compiles, but hands the library swapped values.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "Tv_L_hp", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_Tv_L_hp(string refrigerant, double enthalpy, double pressure, out double temperature, out double specificVolume);

    /// <summary>
    /// Enthalpy then entropy in, with temperature and specificVolume out, like the other Tv
    /// imports.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "Tv_L_hs", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_Tv_L_hs(string refrigerant, double enthalpy, double entropy, out double temperature, out double specificVolume);

    /// <summary>
    /// Same layout as Tv_L_ps: pressure, then entropy, then the two outputs.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "Tv_V_ps", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_Tv_V_ps(string refrigerant, double pressure, double entropy, out double temperature, out double specificVolume);

    /// <summary>
    /// Enthalpy precedes pressure, matching Tv_L_hp rather than Tv_V_ps.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "Tv_V_hp", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_Tv_V_hp(string refrigerant, double enthalpy, double pressure, out double temperature, out double specificVolume);

    [DllImport(aserepLibrary, EntryPoint = "Tv_V_hs", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_Tv_V_hs(string refrigerant, double enthalpy, double entropy, out double temperature, out double specificVolume);

    /// <summary>
    /// Specific-volume output from a single temperature input. v_D_T below shares this signature.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "v_B_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_v_B_T(string refrigerant, double temperature, out double specificVolume);

    /// <summary>
    /// Name-only query returning a specific volume. Its wrapper keeps the export name v_crit.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "v_crit", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_v_crit(string refrigerant, out double specificVolume);

    [DllImport(aserepLibrary, EntryPoint = "v_D_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_v_D_T(string refrigerant, double temperature, out double specificVolume);

    /// <summary>
    /// The export names vmax and vmin have no underscore, while the wrappers v_max and v_min add
    /// one.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "vmax", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_vmax(string refrigerant, out double specificVolume);

    [DllImport(aserepLibrary, EntryPoint = "vmin", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_vmin(string refrigerant, out double specificVolume);

    /// <summary>
    /// Temperature and quality in, specificVolume out. v_px below takes pressure in the first
    /// position instead.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "v_Tx", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_v_Tx(string refrigerant, double temperature, double quality, out double specificVolume);

    [DllImport(aserepLibrary, EntryPoint = "v_px", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_v_px(string refrigerant, double pressure, double quality, out double specificVolume);

    /// <summary>
    /// Temperature first, then pressure. The Tp imports keep this order, which is the reverse of
    /// the pressure-first T_pv import.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "v_L_Tp", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_v_L_Tp(string refrigerant, double temperature, double pressure, out double specificVolume);

    [DllImport(aserepLibrary, EntryPoint = "v_V_Tp", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_v_V_Tp(string refrigerant, double temperature, double pressure, out double specificVolume);

    /// <summary>
    /// The visc group repeats the five suffixes once more, with the output named dynamicViscosity.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "visc_B_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_visc_B_T(string refrigerant, double temperature, out double dynamicViscosity);

    [DllImport(aserepLibrary, EntryPoint = "visc_C_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_visc_C_T(string refrigerant, double temperature, out double dynamicViscosity);

    [DllImport(aserepLibrary, EntryPoint = "visc_D_T", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_visc_D_T(string refrigerant, double temperature, out double dynamicViscosity);

    [DllImport(aserepLibrary, EntryPoint = "visc_L_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_visc_L_Tv(string refrigerant, double temperature, double specificVolume, out double dynamicViscosity);

    [DllImport(aserepLibrary, EntryPoint = "visc_V_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_visc_V_Tv(string refrigerant, double temperature, double specificVolume, out double dynamicViscosity);

    /// <summary>
    /// A Tv form with no L or V tag in its name. It takes the same temperature and specificVolume
    /// arguments as h_L_Tv and h_V_Tv, and only its export name sets it apart from them.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "h_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_h_Tv(string refrigerant, double temperature, double specificVolume, out double enthalpy);

    /// <summary>
    /// Untagged entropy counterpart to h_Tv, with the same argument order.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "s_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_s_Tv(string refrigerant, double temperature, double specificVolume, out double entropy);

    [DllImport(aserepLibrary, EntryPoint = "p_Tv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_p_Tv(string refrigerant, double temperature, double specificVolume, out double pressure);

    /// <summary>
    /// Unlike the other single-input temperature imports, which take pressure, this one takes
    /// entropy.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "T_D_s", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_T_D_s(string refrigerant, double entropy, out double temperature);

    /// <summary>
    /// Pressure then specificVolume, the same layout as T_L_pv and T_V_pv but bound to an untagged
    /// export.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "T_pv", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_T_pv(string refrigerant, double pressure, double specificVolume, out double temperature);

    /// <summary>
    /// Untagged two-output form. Enthalpy comes before pressure, as in Tv_L_hp and Tv_V_hp.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "Tv_hp", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_Tv_hp(string refrigerant, double enthalpy, double pressure, out double temperature, out double specificVolume);

    /// <summary>
    /// Temperature then pressure, matching v_L_Tp and v_V_Tp.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "v_Tp", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_v_Tp(string refrigerant, double temperature, double pressure, out double specificVolume);

    /// <summary>
    /// Returns its result as an out int rather than a double. Neither the import nor its wrapper
    /// interprets the value.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "Phase_Tp", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_Phase_Tp(string refrigerant, double temperature, double pressure, out int phase);

    /// <summary>
    /// Molar mass of the refrigerant; 001_SolroVik calls this export with a ref argument.
    /// </summary>
    [DllImport(aserepLibrary, EntryPoint = "m_mass", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    private static extern short Aserep_m_mass(string refrigerant, ref double molarMass);

    /// <summary>
    /// Creating an instance passes fluidPath to the native library in one step. If that fails, the
    /// constructor throws and no object is produced.
    /// </summary>
    public Aserep64Functions(string fluidPath)
    {
        // Runs the same code path as a later direct call, so both report failure through the same
        // two exception types.
        Set_Fluid_Path(fluidPath);
    }

    /// <summary>
    /// Public as well, so a live instance can be given a new path. The method returns nothing and
    /// reports failure only by throwing.
    /// </summary>
    public void Set_Fluid_Path(string fluidPath)
    {
        // The handler below catches any exception raised in this block. That includes
        // DllNotFoundException, BadImageFormatException or EntryPointNotFoundException from the
        // first P/Invoke, as well as the exception thrown just below.
        try
        {
            // Zero is the only status treated as success. Any other short value, positive or
            // negative, becomes an exception.
            if (Aserep_Set_Fluid_Path(fluidPath) != 0)
            {
                // This exception never reaches the caller as thrown: the catch below intercepts it
                // and chooses what to rethrow by checking whether the file exists.
                throw new AserepFluidFileException("No access to fluid file");
            }
        }
        catch (Exception)
        {
            // File.Exists returns false for null, empty or malformed paths and for directories,
            // rather than throwing, so all of those end in AserepFluidFileException. For example,
            // a status of 1 with an existing file at fluidPath ends as AserepLoadingException, and
            // the same status with no file ends as AserepFluidFileException.
            if (File.Exists(fluidPath))
            {
                // Reached only when the file is present, so the failure is reported against the
                // library rather than the path.
                throw new AserepLoadingException("No access to refrigerant library");
            }
            else
            {
                // Reached when fluidPath does not name an existing file, whatever the original
                // exception was.
                throw new AserepFluidFileException("No access to fluid file");
            }
        }
    }

    public short library_Version(out char version) => throw new NotImplementedException();

    public short fluid_file_gui_version(string refrigerant, out char version) => throw new NotImplementedException();

    /// <summary>
    /// Passes the two int selectors through without range checks. Any judgement of their values
    /// happens inside the native routine and comes back only through its status.
    /// </summary>
    public short fluid_equation_type(string refrigerant, int fluidArea, int property, out int equationType) => Aserep_fluid_equation_type(refrigerant, fluidArea, property, out equationType);

    /// <summary>
    /// From here on, every wrapper that is implemented forwards its arguments in declared order and
    /// returns the native status unchanged. Callers must test that status themselves, because none
    /// of these wrappers throws when it is nonzero.
    /// </summary>
    public short Cond_B_T(string refrigerant, double temperature, out double thermalConductivity) => Aserep_cond_B_T(refrigerant, temperature, out thermalConductivity);

    public short Cond_C_T(string refrigerant, double temperature, out double thermalConductivity) => Aserep_cond_C_T(refrigerant, temperature, out thermalConductivity);

    public short Cond_D_T(string refrigerant, double temperature, out double thermalConductivity) => Aserep_cond_D_T(refrigerant, temperature, out thermalConductivity);

    /// <summary>
    /// The wrapper keeps the import's temperature and specificVolume order, so callers see the same
    /// positional contract as the export.
    /// </summary>
    public short Cond_L_Tv(string refrigerant, double temperature, double specificVolume, out double thermalConductivity) => Aserep_cond_L_Tv(refrigerant, temperature, specificVolume, out thermalConductivity);

    public short Cond_V_Tv(string refrigerant, double temperature, double specificVolume, out double thermalConductivity) => Aserep_cond_V_Tv(refrigerant, temperature, specificVolume, out thermalConductivity);

    /// <summary>
    /// Uses ref rather than out, so the caller must assign molarMass before the call, and that
    /// value is passed in. Afterwards the variable holds whatever the routine left in it.
    /// </summary>
    public short m_mass(string refrigerant, ref double molarMass) => Aserep_m_mass(refrigerant, ref molarMass);

    /// <summary>
    /// The lower-case name matches the export cp_B_T, unlike the cond wrappers, which capitalise
    /// the first letter.
    /// </summary>
    public short cp_B_T(string refrigerant, double temperature, out double cp) => Aserep_cp_B_T(refrigerant, temperature, out cp);

    public short cp_C_T(string refrigerant, double temperature, out double cp) => Aserep_cp_C_T(refrigerant, temperature, out cp);

    public short cp_D_T(string refrigerant, double temperature, out double cp) => Aserep_cp_D_T(refrigerant, temperature, out cp);

    public short cp_L_Tv(string refrigerant, double temperature, double specificVolume, out double cp) => Aserep_cp_L_Tv(refrigerant, temperature, specificVolume, out cp);

    public short cp_V_Tv(string refrigerant, double temperature, double specificVolume, out double cp) => Aserep_cp_V_Tv(refrigerant, temperature, specificVolume, out cp);

    public short cv_B_T(string refrigerant, double temperature, out double cv) => Aserep_cv_B_T(refrigerant, temperature, out cv);

    public short cv_C_T(string refrigerant, double temperature, out double cv) => Aserep_cv_C_T(refrigerant, temperature, out cv);

    public short cv_D_T(string refrigerant, double temperature, out double cv) => Aserep_cv_D_T(refrigerant, temperature, out cv);

    /// <summary>
    /// Forwards temperature and specificVolume unchanged. The out value is whatever the native
    /// routine wrote through the pointer.
    /// </summary>
    public short cv_L_Tv(string refrigerant, double temperature, double specificVolume, out double cv) => Aserep_cv_L_Tv(refrigerant, temperature, specificVolume, out cv);

    public short cv_V_Tv(string refrigerant, double temperature, double specificVolume, out double cv) => Aserep_cv_V_Tv(refrigerant, temperature, specificVolume, out cv);

    public short h_B_T(string refrigerant, double temperature, out double enthalpy) => Aserep_h_B_T(refrigerant, temperature, out enthalpy);

    public short h_C_T(string refrigerant, double temperature, out double enthalpy) => Aserep_h_C_T(refrigerant, temperature, out enthalpy);

    public short h_D_T(string refrigerant, double temperature, out double enthalpy) => Aserep_h_D_T(refrigerant, temperature, out enthalpy);

    public short h_L_Tv(string refrigerant, double temperature, double specificVolume, out double enthalpy) => Aserep_h_L_Tv(refrigerant, temperature, specificVolume, out enthalpy);

    /// <summary>
    /// Pressure is the first numeric argument, quality the second. The method adds no validation of
    /// either before the call.
    /// </summary>
    public short h_px(string refrigerant, double pressure, double quality, out double enthalpy) => Aserep_h_px(refrigerant, pressure, quality, out enthalpy);

    public short h_Tx(string refrigerant, double temperature, double quality, out double enthalpy) => Aserep_h_Tx(refrigerant, temperature, quality, out enthalpy);

    public short h_V_Tv(string refrigerant, double temperature, double specificVolume, out double enthalpy) => Aserep_h_V_Tv(refrigerant, temperature, specificVolume, out enthalpy);

    /// <summary>
    /// Bound to the untagged h_Tv export, not to h_L_Tv or h_V_Tv, even though all three share this
    /// signature.
    /// </summary>
    public short h_Tv(string refrigerant, double temperature, double specificVolume, out double enthalpy) => Aserep_h_Tv(refrigerant, temperature, specificVolume, out enthalpy);

    public short s_B_T(string refrigerant, double temperature, out double entropy) => Aserep_s_B_T(refrigerant, temperature, out entropy);

    public short s_C_T(string refrigerant, double temperature, out double entropy) => Aserep_s_C_T(refrigerant, temperature, out entropy);

    public short s_D_T(string refrigerant, double temperature, out double entropy) => Aserep_s_D_T(refrigerant, temperature, out entropy);

    public short s_L_Tv(string refrigerant, double temperature, double specificVolume, out double entropy) => Aserep_s_L_Tv(refrigerant, temperature, specificVolume, out entropy);

    /// <summary>
    /// Same argument order as h_px, so code switching between the two needs no reordering.
    /// </summary>
    public short s_px(string refrigerant, double pressure, double quality, out double entropy) => Aserep_s_px(refrigerant, pressure, quality, out entropy);

    public short s_Tx(string refrigerant, double temperature, double quality, out double entropy) => Aserep_s_Tx(refrigerant, temperature, quality, out entropy);

    public short s_V_Tv(string refrigerant, double temperature, double specificVolume, out double entropy) => Aserep_s_V_Tv(refrigerant, temperature, specificVolume, out entropy);

    public short s_Tv(string refrigerant, double temperature, double specificVolume, out double entropy) => Aserep_s_Tv(refrigerant, temperature, specificVolume, out entropy);

    /// <summary>
    /// The kappa parameter maps to the import's out ka; the rename changes nothing at the native
    /// boundary.
    /// </summary>
    public short Ka_B_T(string refrigerant, double temperature, out double kappa) => Aserep_ka_B_T(refrigerant, temperature, out kappa);

    public short Ka_C_T(string refrigerant, double temperature, out double kappa) => Aserep_ka_C_T(refrigerant, temperature, out kappa);

    public short Ka_D_T(string refrigerant, double temperature, out double kappa) => Aserep_ka_D_T(refrigerant, temperature, out kappa);

    public short Ka_L_Tv(string refrigerant, double temperature, double specificVolume, out double kappa) => Aserep_ka_L_Tv(refrigerant, temperature, specificVolume, out kappa);

    public short Ka_V_Tv(string refrigerant, double temperature, double specificVolume, out double kappa) => Aserep_ka_V_Tv(refrigerant, temperature, specificVolume, out kappa);

    public short p_B_T(string refrigerant, double temperature, out double pressure) => Aserep_p_B_T(refrigerant, temperature, out pressure);

    public short p_C_T(string refrigerant, double temperature, out double pressure) => Aserep_p_C_T(refrigerant, temperature, out pressure);

    /// <summary>
    /// Needs only the refrigerant name; no state arguments are sent.
    /// </summary>
    public short p_crit(string refrigerant, out double pressure) => Aserep_p_crit(refrigerant, out pressure);

    public short p_D_T(string refrigerant, double temperature, out double pressure) => Aserep_p_D_T(refrigerant, temperature, out pressure);

    public short p_L_Tv(string refrigerant, double temperature, double specificVolume, out double pressure) => Aserep_p_L_Tv(refrigerant, temperature, specificVolume, out pressure);

    /// <summary>
    /// Public name p_max, export pmax. This wrapper is the only link between the two spellings.
    /// </summary>
    public short p_max(string refrigerant, out double pressure) => Aserep_pmax(refrigerant, out pressure);

    public short p_min(string refrigerant, out double pressure) => Aserep_pmin(refrigerant, out pressure);

    public short p_Tx(string refrigerant, double temperature, double quality, out double pressure) => Aserep_p_Tx(refrigerant, temperature, quality, out pressure);

    public short p_V_Tv(string refrigerant, double temperature, double specificVolume, out double pressure) => Aserep_p_V_Tv(refrigerant, temperature, specificVolume, out pressure);

    public short p_Tv(string refrigerant, double temperature, double specificVolume, out double pressure) => Aserep_p_Tv(refrigerant, temperature, specificVolume, out pressure);

    /// <summary>
    /// soundSpeed is this wrapper's name for the import's sn output; the value comes straight from
    /// the library.
    /// </summary>
    public short Sn_B_T(string refrigerant, double temperature, out double soundSpeed) => Aserep_sn_B_T(refrigerant, temperature, out soundSpeed);

    public short Sn_C_T(string refrigerant, double temperature, out double soundSpeed) => Aserep_sn_C_T(refrigerant, temperature, out soundSpeed);

    public short Sn_D_T(string refrigerant, double temperature, out double soundSpeed) => Aserep_sn_D_T(refrigerant, temperature, out soundSpeed);

    public short Sn_L_Tv(string refrigerant, double temperature, double specificVolume, out double soundSpeed) => Aserep_sn_L_Tv(refrigerant, temperature, specificVolume, out soundSpeed);

    public short Sn_V_Tv(string refrigerant, double temperature, double specificVolume, out double soundSpeed) => Aserep_sn_V_Tv(refrigerant, temperature, specificVolume, out soundSpeed);

    /// <summary>
    /// The surf wrappers mirror the import names apart from the leading capital.
    /// </summary>
    public short Surf_B_T(string refrigerant, double temperature, out double surfaceTension) => Aserep_surf_B_T(refrigerant, temperature, out surfaceTension);

    public short Surf_C_T(string refrigerant, double temperature, out double surfaceTension) => Aserep_surf_C_T(refrigerant, temperature, out surfaceTension);

    public short Surf_D_T(string refrigerant, double temperature, out double surfaceTension) => Aserep_surf_D_T(refrigerant, temperature, out surfaceTension);

    public short Surf_L_Tv(string refrigerant, double temperature, double specificVolume, out double surfaceTension) => Aserep_surf_L_Tv(refrigerant, temperature, specificVolume, out surfaceTension);

    public short Surf_V_Tv(string refrigerant, double temperature, double specificVolume, out double surfaceTension) => Aserep_surf_V_Tv(refrigerant, temperature, specificVolume, out surfaceTension);

    /// <summary>
    /// Pressure in, temperature out, the reverse of p_B_T.
    /// </summary>
    public short T_B_p(string refrigerant, double pressure, out double temperature) => Aserep_T_B_p(refrigerant, pressure, out temperature);

    public short T_C_p(string refrigerant, double pressure, out double temperature) => Aserep_T_C_p(refrigerant, pressure, out temperature);

    public short T_crit(string refrigerant, out double temperature) => Aserep_T_crit(refrigerant, out temperature);

    public short T_D_p(string refrigerant, double pressure, out double temperature) => Aserep_T_D_p(refrigerant, pressure, out temperature);

    /// <summary>
    /// The only T_ wrapper keyed on entropy. Passing a pressure here still compiles but gives the
    /// library a different quantity.
    /// </summary>
    public short T_D_s(string refrigerant, double entropy, out double temperature) => Aserep_T_D_s(refrigerant, entropy, out temperature);

    /// <summary>
    /// Forwards to the Tmax export; the underscore exists only on the managed side.
    /// </summary>
    public short T_max(string refrigerant, out double temperature) => Aserep_Tmax(refrigerant, out temperature);

    public short T_min(string refrigerant, out double temperature) => Aserep_Tmin(refrigerant, out temperature);

    public short T_min_dew(string refrigerant, out double temperature) => Aserep_Tmin_dew(refrigerant, out temperature);

    public short T_min_liq(string refrigerant, out double temperature) => Aserep_Tmin_liq(refrigerant, out temperature);

    /// <summary>
    /// Pressure, then quality. This is the reverse of p_Tx, which expects temperature first.
    /// </summary>
    public short T_px(string refrigerant, double pressure, double quality, out double temperature) => Aserep_T_px(refrigerant, pressure, quality, out temperature);

    /// <summary>
    /// Passes specificVolume into the parameter the import names specifiVolume; binding is by
    /// position, so the spelling is irrelevant.
    /// </summary>
    public short T_L_pv(string refrigerant, double pressure, double specificVolume, out double temperature) => Aserep_T_L_pv(refrigerant, pressure, specificVolume, out temperature);

    public short T_V_pv(string refrigerant, double pressure, double specificVolume, out double temperature) => Aserep_T_V_pv(refrigerant, pressure, specificVolume, out temperature);

    public short T_pv(string refrigerant, double pressure, double specificVolume, out double temperature) => Aserep_T_pv(refrigerant, pressure, specificVolume, out temperature);

    /// <summary>
    /// Both outputs are filled by the single native call. Neither is read or checked here before
    /// returning.
    /// </summary>
    public short Tv_L_ps(string refrigerant, double pressure, double entropy, out double temperature, out double specificVolume) => Aserep_Tv_L_ps(refrigerant, pressure, entropy, out temperature, out specificVolume);

    /// <summary>
    /// Enthalpy comes first and pressure second, the reverse of Tv_L_ps just above.
    /// </summary>
    public short Tv_L_hp(string refrigerant, double enthalpy, double pressure, out double temperature, out double specificVolume) => Aserep_Tv_L_hp(refrigerant, enthalpy, pressure, out temperature, out specificVolume);

    public short Tv_L_hs(string refrigerant, double enthalpy, double entropy, out double temperature, out double specificVolume) => Aserep_Tv_L_hs(refrigerant, enthalpy, entropy, out temperature, out specificVolume);

    public short Tv_V_ps(string refrigerant, double pressure, double entropy, out double temperature, out double specificVolume) => Aserep_Tv_V_ps(refrigerant, pressure, entropy, out temperature, out specificVolume);

    public short Tv_V_hp(string refrigerant, double enthalpy, double pressure, out double temperature, out double specificVolume) => Aserep_Tv_V_hp(refrigerant, enthalpy, pressure, out temperature, out specificVolume);

    public short Tv_V_hs(string refrigerant, double enthalpy, double entropy, out double temperature, out double specificVolume) => Aserep_Tv_V_hs(refrigerant, enthalpy, entropy, out temperature, out specificVolume);

    /// <summary>
    /// Bound to the untagged Tv_hp export, not to the L or V forms.
    /// </summary>
    public short Tv_hp(string refrigerant, double enthalpy, double pressure, out double temperature, out double specificVolume) => Aserep_Tv_hp(refrigerant, enthalpy, pressure, out temperature, out specificVolume);

    public short v_B_T(string refrigerant, double temperature, out double specificVolume) => Aserep_v_B_T(refrigerant, temperature, out specificVolume);

    public short v_crit(string refrigerant, out double specificVolume) => Aserep_v_crit(refrigerant, out specificVolume);

    public short v_D_T(string refrigerant, double temperature, out double specificVolume) => Aserep_v_D_T(refrigerant, temperature, out specificVolume);

    /// <summary>
    /// Forwards to the vmax export; the public name adds an underscore.
    /// </summary>
    public short v_max(string refrigerant, out double specificVolume) => Aserep_vmax(refrigerant, out specificVolume);

    public short v_min(string refrigerant, out double specificVolume) => Aserep_vmin(refrigerant, out specificVolume);

    public short v_Tx(string refrigerant, double temperature, double quality, out double specificVolume) => Aserep_v_Tx(refrigerant, temperature, quality, out specificVolume);

    public short v_px(string refrigerant, double pressure, double quality, out double specificVolume) => Aserep_v_px(refrigerant, pressure, quality, out specificVolume);

    /// <summary>
    /// Temperature first, then pressure, the same order as the import v_L_Tp.
    /// </summary>
    public short v_L_Tp(string refrigerant, double temperature, double pressure, out double specificVolume) => Aserep_v_L_Tp(refrigerant, temperature, pressure, out specificVolume);

    public short v_V_Tp(string refrigerant, double temperature, double pressure, out double specificVolume) => Aserep_v_V_Tp(refrigerant, temperature, pressure, out specificVolume);

    /// <summary>
    /// Forwards to the untagged v_Tp export with temperature before pressure.
    /// </summary>
    public short v_Tp(string refrigerant, double temperature, double pressure, out double specificVolume) => Aserep_v_Tp(refrigerant, temperature, pressure, out specificVolume);

    /// <summary>
    /// Each visc wrapper capitalises the first letter of the import name and otherwise matches it.
    /// </summary>
    public short Visc_B_T(string refrigerant, double temperature, out double dynamicViscosity) => Aserep_visc_B_T(refrigerant, temperature, out dynamicViscosity);

    public short Visc_C_T(string refrigerant, double temperature, out double dynamicViscosity) => Aserep_visc_C_T(refrigerant, temperature, out dynamicViscosity);

    public short Visc_D_T(string refrigerant, double temperature, out double dynamicViscosity) => Aserep_visc_D_T(refrigerant, temperature, out dynamicViscosity);

    public short Visc_L_Tv(string refrigerant, double temperature, double specificVolume, out double dynamicViscosity) => Aserep_visc_L_Tv(refrigerant, temperature, specificVolume, out dynamicViscosity);

    public short Visc_V_Tv(string refrigerant, double temperature, double specificVolume, out double dynamicViscosity) => Aserep_visc_V_Tv(refrigerant, temperature, specificVolume, out dynamicViscosity);

    /// <summary>
    /// Returns the native phase code unchanged. Mapping that int to a meaning is left to callers.
    /// </summary>
    public short Phase_Tp(string refrigerant, double temperature, double pressure, out int phase) => Aserep_Phase_Tp(refrigerant, temperature, pressure, out phase);
}
