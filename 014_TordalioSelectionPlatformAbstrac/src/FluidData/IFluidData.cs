/*
 * Describes a refrigerant property source that is bound to one refrigerant by Initialize and then
 * answers lookups with plain doubles. Most lookups take only state inputs such as temperature,
 * pressure or specific volume, so they rely on the refrigerant set earlier; the critical, maximum
 * and minimum lookups take a refrigerant string of their own instead. No member returns a status,
 * so a failed lookup can't be signalled through a return value.
 */
namespace Tordalio.Selection.Platform.Abstractions.FluidData;

public interface IFluidData
{
    string Refrigerant { get; }
    /// <summary>
    /// The only member that sets a refrigerant; Refrigerant exposes it read-only, and lookups
    /// without a refrigerant argument depend on this having been called first.
    /// </summary>
    void Initialize(string refrigerant);

    /// <summary>
    /// Conductivity, cp, cv, kappa, sound speed, surface tension and viscosity each come as three
    /// temperature-only lookups plus two that add specific volume.
    /// </summary>
    double Cond_B_T(double temperature);
    double Cond_C_T(double temperature);
    double Cond_D_T(double temperature);

    double Cond_L_Tv(double temperature, double specificVolume);
    double Cond_V_Tv(double temperature, double specificVolume);

    double cp_B_T(double temperature);
    double cp_C_T(double temperature);
    double cp_D_T(double temperature);
    double cp_L_Tv(double temperature, double specificVolume);
    double cp_V_Tv(double temperature, double specificVolume);

    double cv_B_T(double temperature);
    double cv_C_T(double temperature);
    double cv_D_T(double temperature);
    double cv_L_Tv(double temperature, double specificVolume);
    double cv_V_Tv(double temperature, double specificVolume);

    double h_B_T(double temperature);
    double h_C_T(double temperature);
    double h_D_T(double temperature);
    double h_L_Tv(double temperature, double specificVolume);
    /// <summary>
    /// Both arguments are doubles in a fixed order, pressure then quality; a swapped call still
    /// compiles.
    /// </summary>
    double h_px(double pressure, double quality);
    double h_Tx(double temperature, double quality);
    double h_V_Tv(double temperature, double specificVolume);
    double h_Tv(double temperature, double specificVolume);

    double s_B_T(double temperature);
    double s_C_T(double temperature);
    double s_D_T(double temperature);
    double s_L_Tv(double temperature, double specificVolume);
    double s_px(double pressure, double quality);
    double s_Tx(double temperature, double quality);
    double s_V_Tv(double temperature, double specificVolume);
    double s_Tv(double temperature, double specificVolume);

    double Ka_B_T(double temperature);
    double Ka_C_T(double temperature);
    double Ka_D_T(double temperature);
    double Ka_L_Tv(double temperature, double specificVolume);
    double Ka_V_Tv(double temperature, double specificVolume);

    double p_B_T(double temperature);
    double p_C_T(double temperature);
    /// <summary>
    /// Takes its own refrigerant string, which need not match the one given to Initialize.
    /// </summary>
    double p_crit(string refrigerant);
    double p_D_T(double temperature);
    double p_L_Tv(double temperature, double specificVolume);
    double p_max(string refrigerant);
    double p_min(string refrigerant);
    double p_Tx(double temperature, double quality);
    double p_V_Tv(double temperature, double specificVolume);
    double p_Tv(double temperature, double specificVolume);

    double Sn_B_T(double temperature);
    double Sn_C_T(double temperature);
    double Sn_D_T(double temperature);
    double Sn_L_Tv(double temperature, double specificVolume);
    double Sn_V_Tv(double temperature, double specificVolume);

    double Surf_B_T(double temperature);
    double Surf_C_T(double temperature);
    double Surf_D_T(double temperature);
    double Surf_L_Tv(double temperature, double specificVolume);
    double Surf_V_Tv(double temperature, double specificVolume);

    double T_B_p(double pressure);
    double T_C_p(double pressure);
    double T_crit(string refrigerant);
    double T_D_p(double pressure);
    double T_D_s(double entropy);
    double T_max(string refrigerant);
    double T_min(string refrigerant);
    double T_min_dew(string refrigerant);
    double T_min_liq(string refrigerant);
    double T_px(double pressure, double quality);

    /// <summary>
    /// Each of these returns only temperature; the matching specific volume needs a second call
    /// among the v_ members further down.
    /// </summary>
    double T_L_hp(double enthalpy, double pressure);
    double T_L_hs(double enthalpy, double entropy);
    /// <summary>
    /// Pressure comes first here but second in T_L_hp, so argument order changes within this group.
    /// </summary>
    double T_L_ps(double pressure, double entropy);
    double T_L_pv(double pressure, double specificVolume);
    double T_V_hp(double enthalpy, double pressure);
    double T_V_hs(double enthalpy, double entropy);
    double T_V_ps(double pressure, double entropy);
    double T_V_pv(double pressure, double specificVolume);
    double T_hp(double enthalpy, double pressure);
    double T_pv(double pressure, double specificVolume);

    double v_B_T(double temperature);
    double v_crit(string refrigerant);
    double v_D_T(double temperature);
    double v_max(string refrigerant);
    double v_min(string refrigerant);
    double v_Tx(double temperature, double quality);
    double v_px(double pressure, double quality);

    /// <summary>
    /// v_L_hp, v_L_hs, v_L_ps, their V forms and v_hp mirror the temperature lookups above with the
    /// same argument order.
    /// </summary>
    double v_L_hp(double enthalpy, double pressure);
    double v_L_hs(double enthalpy, double entropy);
    double v_L_ps(double pressure, double entropy);
    /// <summary>
    /// Temperature then pressure; v_V_Tp and v_Tp take the same pair.
    /// </summary>
    double v_L_Tp(double temperature, double pressure);
    double v_V_ps(double pressure, double entropy);
    double v_V_hp(double enthalpy, double pressure);
    double v_V_hs(double enthalpy, double entropy);
    double v_V_Tp(double temperature, double pressure);
    double v_Tp(double temperature, double pressure);
    double v_hp(double enthalpy, double pressure);

    double Visc_B_T(double temperature);
    double Visc_C_T(double temperature);
    double Visc_D_T(double temperature);
    double Visc_L_Tv(double temperature, double specificVolume);
    double Visc_V_Tv(double temperature, double specificVolume);
}
