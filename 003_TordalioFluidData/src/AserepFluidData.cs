/*
 * Wraps a refrigerant property library behind IFluidData. The constructor picks a 32- or 64-bit
 * binding from the process bitness, and Initialize stores the refrigerant name. Each property
 * method passes that name and its inputs to the binding, which returns a status code and writes
 * the value to an out parameter. Every status code goes through CheckAserepErrorCode, which turns
 * a nonzero code into an exception. Many liquid and two-phase methods first ask the binding for
 * the fluid's equation type. For an ideal-gas fluid they either throw or build the answer from
 * saturation values by linear interpolation in quality.
 */
using System;
using System.IO;
using Tordalio.FluidData.Exceptions;

namespace Tordalio.FluidData;

public class AserepFluidData : IFluidData
{
    /// <summary>
    /// Exposes the name stored by Initialize, which every method without a refrigerant argument
    /// passes to the binding.
    /// </summary>
    public string Refrigerant => _refrigerant;

    /// <summary>
    /// Set only by Initialize; read on each property call and by CheckAserepErrorCode to build the
    /// fluid-file name.
    /// </summary>
    private string _refrigerant = string.Empty;
    /// <summary>
    /// Chosen once in the constructor and never replaced; every property and equation-type lookup
    /// goes through this one instance.
    /// </summary>
    private readonly IAserepFunctions _aserepFunctions;
    /// <summary>
    /// Full directory with the application base directory already prefixed; CheckAserepErrorCode
    /// looks here for the refrigerant's .ref file.
    /// </summary>
    private readonly string _fluidPath;

    /// <summary>
    /// The fluidPath argument is joined to AppContext.BaseDirectory by plain string concatenation,
    /// so it must be relative to the application folder and no separator is inserted between the
    /// two parts; the combined path is both stored and handed to the binding.
    /// </summary>
    public AserepFluidData(string fluidPath)
    {
        var targetFluidPath = AppContext.BaseDirectory + fluidPath;

        _fluidPath = targetFluidPath;

        // Environment.Is64BitProcess reports the bitness of the running process, not of the
        // operating system, so a 32-bit process on a 64-bit machine takes the Aserep32Functions
        // branch.
        if (Environment.Is64BitProcess)
        {
            _aserepFunctions = new Aserep64Functions(targetFluidPath);
        }
        else
        {
            _aserepFunctions = new Aserep32Functions(targetFluidPath);
        }
    }

    /// <summary>
    /// Initializes the object with the refrigerant 
    /// </summary>
    public void Initialize(string refrigerant)
    {
        // No check is made on the name here; an unknown name only shows up when a later property
        // call returns a nonzero status. Call this before any method that takes no refrigerant
        // argument.
        _refrigerant = refrigerant;
    }

    /// <summary>
    /// Zero means success and the method returns silently. For any nonzero code, the exception type
    /// depends only on whether the refrigerant's .ref file exists under _fluidPath. If it exists,
    /// the failure is reported as a calculation error (AserepExceptions). If it does not, the
    /// failure is reported as AserepFluidFileException. The numeric code itself is not passed into
    /// either exception.
    /// </summary>
    private void CheckAserepErrorCode(short errorCode)
    {
        if (errorCode != 0)
        {
            // Path.Combine adds a directory separator only when _fluidPath lacks one, so the
            // stored path works with or without a trailing separator.
            if (File.Exists(Path.Combine(_fluidPath, _refrigerant + ".ref")))
            {
                throw new AserepExceptions("Miscalculation in refrigerant library");
            }
            else
            {
                throw new AserepFluidFileException("No access to fluid file");
            }
        }
    }

    /// <summary>
    /// Pattern shared by every plain method below: pass the stored refrigerant and inputs to the
    /// binding, check the returned status, then return the out value. Because the check comes
    /// first, a caller never receives the value from a failed call.
    /// </summary>
    public double Cond_B_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.Cond_B_T(_refrigerant, temperature, out result));

        return result;
    }

    public double Cond_C_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.Cond_C_T(_refrigerant, temperature, out result));

        return result;
    }

    public double Cond_D_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.Cond_D_T(_refrigerant, temperature, out result));

        return result;
    }

    public double Cond_L_Tv(double temperature, double specificVolume)
    {
        double result;

        // Asks the binding which equation form the fluid uses for this property on the
        // L_Less_Index equation. An ideal-gas answer makes the method throw before the liquid
        // binding call is made.
        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.L_Less_Index, (int)Aserep.AserepPropertyIndex.Conductivity, out int equationType);
        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            throw new NotImplementedException("no Liquid functions availible for this fluid");
        }

        CheckAserepErrorCode(_aserepFunctions.Cond_L_Tv(_refrigerant, temperature, specificVolume, out result));

        return result;
    }

    public double Cond_V_Tv(double temperature, double specificVolume)
    {
        double result;
        // No equation-type lookup precedes this call, unlike Cond_L_Tv; the status code alone
        // decides success.
        CheckAserepErrorCode(_aserepFunctions.Cond_V_Tv(_refrigerant, temperature, specificVolume, out result));

        return result;
    }

    public double cp_B_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.cp_B_T(_refrigerant, temperature, out result));

        return result;
    }

    public double cp_C_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.cp_C_T(_refrigerant, temperature, out result));

        return result;
    }

    public double cp_D_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.cp_D_T(_refrigerant, temperature, out result));

        return result;
    }

    public double cp_L_Tv(double temperature, double specificVolume)
    {
        double result;

        // Same ideal-gas guard as Cond_L_Tv, queried with the CP property index.
        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.L_Less_Index, (int)Aserep.AserepPropertyIndex.CP, out int equationType);
        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            throw new NotImplementedException("no Liquid functions availible for this fluid");
        }

        CheckAserepErrorCode(_aserepFunctions.cp_L_Tv(_refrigerant, temperature, specificVolume, out result));

        return result;
    }

    public double cp_V_Tv(double temperature, double specificVolume)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.cp_V_Tv(_refrigerant, temperature, specificVolume, out result));
        return result;
    }

    public double cv_B_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.cv_B_T(_refrigerant, temperature, out result));

        return result;
    }

    public double cv_C_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.cv_C_T(_refrigerant, temperature, out result));

        return result;
    }

    public double cv_D_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.cv_D_T(_refrigerant, temperature, out result));

        return result;
    }

    public double cv_L_Tv(double temperature, double specificVolume)
    {
        double result;

        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.L_Less_Index, (int)Aserep.AserepPropertyIndex.CP, out int equationType);
        // As in the other guarded liquid methods, an ideal-gas fluid throws
        // NotImplementedException and the binding's cv_L_Tv is never called.
        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            throw new NotImplementedException("no Liquid functions availible for this fluid");
        }
        CheckAserepErrorCode(_aserepFunctions.cv_L_Tv(_refrigerant, temperature, specificVolume, out result));

        return result;
    }

    public double cv_V_Tv(double temperature, double specificVolume)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.cv_V_Tv(_refrigerant, temperature, specificVolume, out result));
        return result;
    }

    public double h_B_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.h_B_T(_refrigerant, temperature, out result));

        return result;
    }

    public double h_C_T(double temperature)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.h_C_T(_refrigerant, temperature, out result));

        return result;
    }

    public double h_D_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.h_D_T(_refrigerant, temperature, out result));

        return result;
    }

    public double h_L_Tv(double temperature, double specificVolume)
    {
        double result;

        // Unlike most guarded liquid methods, an ideal-gas fluid does not throw here.
        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.L_Less_Index, (int)Aserep.AserepPropertyIndex.Enthalpy, out int equationType);

        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            // Ideal-gas fallback returns the h_B_T value at the given temperature, so
            // specificVolume has no effect on this path.
            CheckAserepErrorCode(_aserepFunctions.h_B_T(_refrigerant, temperature, out result));
            return result;
        }

        CheckAserepErrorCode(_aserepFunctions.h_L_Tv(_refrigerant, temperature, specificVolume, out result));
        return result;
    }

    public double h_px(double pressure, double quality)
    {
        double result;

        // For ideal-gas fluids the two-phase enthalpy is built from saturation data instead of the
        // binding's h_px.
        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.P_x_Index, (int)Aserep.AserepPropertyIndex.Enthalpy, out int equationType);

        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            double TDewGlobal, TBubbleGlobal, hDewGlobal, hBubbleGlobal;

            // Both saturation temperatures at this pressure are needed first, because each
            // enthalpy call below takes its matching temperature as input. The first failing step
            // throws and ends the chain.
            CheckAserepErrorCode(_aserepFunctions.T_D_p(_refrigerant, pressure, out TDewGlobal));
            CheckAserepErrorCode(_aserepFunctions.T_B_p(_refrigerant, pressure, out TBubbleGlobal));
            // The dew enthalpy is evaluated at the dew temperature and the bubble enthalpy at the
            // bubble temperature. This matters when the two temperatures differ at one pressure.
            CheckAserepErrorCode(_aserepFunctions.h_D_T(_refrigerant, TDewGlobal, out hDewGlobal));
            CheckAserepErrorCode(_aserepFunctions.h_B_T(_refrigerant, TBubbleGlobal, out hBubbleGlobal));

            // Lever rule: quality 0 returns the bubble value and quality 1 the dew value. Example:
            // hBubble 200, hDew 400, quality 0.25 gives 200 + 0.25 × 200 = 250. Quality is not
            // clamped, so values outside 0 to 1 extrapolate along the same line.
            result = hBubbleGlobal + quality * (hDewGlobal - hBubbleGlobal);
            return result;
        }

        CheckAserepErrorCode(_aserepFunctions.h_px(_refrigerant, pressure, quality, out result));
        return result;
    }

    public double h_Tx(double temperature, double quality)
    {
        double result;

        // At a fixed temperature no pressure lookup is needed. Both saturation enthalpies are
        // taken at the given temperature and then interpolated, unlike h_px, which first finds
        // separate bubble and dew temperatures.
        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.P_x_Index, (int)Aserep.AserepPropertyIndex.Enthalpy, out int equationType);

        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            double hDewGlobal, hBubbleGlobal;
            CheckAserepErrorCode(_aserepFunctions.h_D_T(_refrigerant, temperature, out hDewGlobal));
            CheckAserepErrorCode(_aserepFunctions.h_B_T(_refrigerant, temperature, out hBubbleGlobal));
            // Same interpolation as h_px: quality 0.5 gives the midpoint of the two enthalpies.
            result = hBubbleGlobal + quality * (hDewGlobal - hBubbleGlobal);
            return result;
        }
        CheckAserepErrorCode(_aserepFunctions.h_Tx(_refrigerant, temperature, quality, out result));
        return result;
    }

    public double h_V_Tv(double temperature, double specificVolume)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.h_V_Tv(_refrigerant, temperature, specificVolume, out result));
        return result;
    }

    public double h_Tv(double temperature, double specificVolume)
    {
        double result;
        // The binding gets temperature and specific volume directly, with no phase qualifier and
        // no equation-type lookup.
        CheckAserepErrorCode(_aserepFunctions.h_Tv(_refrigerant, temperature, specificVolume, out result));
        return result;
    }

    public double s_B_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.s_B_T(_refrigerant, temperature, out result));

        return result;
    }

    public double s_C_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.s_C_T(_refrigerant, temperature, out result));

        return result;
    }

    public double s_D_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.s_D_T(_refrigerant, temperature, out result));

        return result;
    }

    public double s_L_Tv(double temperature, double specificVolume)
    {
        double result;

        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.L_Less_Index, (int)Aserep.AserepPropertyIndex.Entropy, out int equationType);
        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            throw new NotImplementedException("no Liquid functions availible for this fluid");
        }
        CheckAserepErrorCode(_aserepFunctions.s_L_Tv(_refrigerant, temperature, specificVolume, out result));

        return result;
    }

    public double s_px(double pressure, double quality)
    {
        double result;

        // Entropy counterpart of h_px: find the bubble and dew temperatures at the pressure,
        // evaluate entropy at each, then interpolate linearly in quality.
        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.P_x_Index, (int)Aserep.AserepPropertyIndex.Entropy, out int equationType);
        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            double TDewGlobal, TBubbleGlobal, sDewGlobal, sBubbleGlobal;

            CheckAserepErrorCode(_aserepFunctions.T_D_p(_refrigerant, pressure, out TDewGlobal));
            CheckAserepErrorCode(_aserepFunctions.T_B_p(_refrigerant, pressure, out TBubbleGlobal));
            CheckAserepErrorCode(_aserepFunctions.s_D_T(_refrigerant, TDewGlobal, out sDewGlobal));
            CheckAserepErrorCode(_aserepFunctions.s_B_T(_refrigerant, TBubbleGlobal, out sBubbleGlobal));

            // Example: sBubble 1.0, sDew 1.8, quality 0.5 gives 1.0 + 0.5 × 0.8 = 1.4.
            result = sBubbleGlobal + quality * (sDewGlobal - sBubbleGlobal);
            return result;
        }

        CheckAserepErrorCode(_aserepFunctions.s_px(_refrigerant, pressure, quality, out result));
        return result;
    }

    public double s_Tx(double temperature, double quality)
    {
        double result;

        // Mirrors h_Tx: for an ideal-gas fluid, both saturation entropies come from the given
        // temperature before interpolating.
        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.P_x_Index, (int)Aserep.AserepPropertyIndex.Entropy, out int equationType);
        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            double sDewGlobal, sBubbleGlobal;
            CheckAserepErrorCode(_aserepFunctions.s_D_T(_refrigerant, temperature, out sDewGlobal));
            CheckAserepErrorCode(_aserepFunctions.s_B_T(_refrigerant, temperature, out sBubbleGlobal));
            result = sBubbleGlobal + quality * (sDewGlobal - sBubbleGlobal);
            return result;
        }
        CheckAserepErrorCode(_aserepFunctions.s_Tx(_refrigerant, temperature, quality, out result));
        return result;
    }

    public double s_V_Tv(double temperature, double specificVolume)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.s_V_Tv(_refrigerant, temperature, specificVolume, out result));
        return result;
    }

    public double s_Tv(double temperature, double specificVolume)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.s_Tv(_refrigerant, temperature, specificVolume, out result));
        return result;
    }

    public double Ka_B_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.Ka_B_T(_refrigerant, temperature, out result));

        return result;
    }

    public double Ka_C_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.Ka_C_T(_refrigerant, temperature, out result));

        return result;
    }

    public double Ka_D_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.Ka_D_T(_refrigerant, temperature, out result));

        return result;
    }

    public double Ka_L_Tv(double temperature, double specificVolume)
    {
        double result;

        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.L_Less_Index, (int)Aserep.AserepPropertyIndex.Entropy, out int equationType);
        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            throw new NotImplementedException("no Liquid functions availible for this fluid");
        }
        CheckAserepErrorCode(_aserepFunctions.Ka_L_Tv(_refrigerant, temperature, specificVolume, out result));

        return result;
    }

    public double Ka_V_Tv(double temperature, double specificVolume)
    {
        double result;
        // Called for any fluid; only the returned status code decides whether a value comes back.
        CheckAserepErrorCode(_aserepFunctions.Ka_V_Tv(_refrigerant, temperature, specificVolume, out result));
        return result;
    }

    public double p_B_T(double temperature)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.p_B_T(_refrigerant, temperature, out result));
        return result;
    }

    public double p_C_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.p_C_T(_refrigerant, temperature, out result));

        return result;
    }

    /// <summary>
    /// Uses its refrigerant argument instead of the stored name, so its own binding call does not
    /// depend on Initialize. If the call fails, CheckAserepErrorCode still builds the file name
    /// from the stored name, not from this argument.
    /// </summary>
    public double p_crit(string refrigerant)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.p_crit(refrigerant, out result));

        return result;
    }

    public double p_D_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.p_D_T(_refrigerant, temperature, out result));

        return result;
    }

    public double p_L_Tv(double temperature, double specificVolume)
    {
        double result;

        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.L_Less_Index, (int)Aserep.AserepPropertyIndex.Temperature, out int equationType);
        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            throw new NotImplementedException("no Liquid functions availible for this fluid");
        }

        CheckAserepErrorCode(_aserepFunctions.p_L_Tv(_refrigerant, temperature, specificVolume, out result));

        return result;
    }

    /// <summary>
    /// Same per-argument pattern as p_crit; the stored refrigerant is used only if the status check
    /// fails.
    /// </summary>
    public double p_max(string refrigerant)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.p_max(refrigerant, out result));

        return result;
    }

    /// <summary>
    /// Per-argument lookup like p_max.
    /// </summary>
    public double p_min(string refrigerant)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.p_min(refrigerant, out result));

        return result;
    }

    public double p_Tx(double temperature, double quality)
    {
        double result;

        // For ideal-gas fluids the result comes from interpolating the two saturation pressures at
        // this temperature.
        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.P_x_Index, (int)Aserep.AserepPropertyIndex.Pressure, out int equationType);
        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            double pDewGlobal, pBubbleGlobal;

            CheckAserepErrorCode(_aserepFunctions.p_D_T(_refrigerant, temperature, out pDewGlobal));
            CheckAserepErrorCode(_aserepFunctions.p_B_T(_refrigerant, temperature, out pBubbleGlobal));

            // Example: pBubble 5.0, pDew 4.6, quality 0.5 gives 5.0 + 0.5 × (−0.4) = 4.8.
            result = pBubbleGlobal + quality * (pDewGlobal - pBubbleGlobal);
            return result;
        }

        CheckAserepErrorCode(_aserepFunctions.p_Tx(_refrigerant, temperature, quality, out result));

        return result;
    }

    public double p_V_Tv(double temperature, double specificVolume)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.p_V_Tv(_refrigerant, temperature, specificVolume, out result));
        return result;
    }

    public double p_Tv(double temperature, double specificVolume)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.p_Tv(_refrigerant, temperature, specificVolume, out result));
        return result;
    }

    public double Sn_B_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.Sn_B_T(_refrigerant, temperature, out result));

        return result;
    }

    public double Sn_C_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.Sn_C_T(_refrigerant, temperature, out result));

        return result;
    }

    public double Sn_D_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.Sn_D_T(_refrigerant, temperature, out result));

        return result;
    }

    public double Sn_L_Tv(double temperature, double specificVolume)
    {
        double result;

        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.L_Less_Index, (int)Aserep.AserepPropertyIndex.EntropyGeneration, out int equationType);
        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            throw new NotImplementedException("no Liquid functions availible for this fluid");
        }

        CheckAserepErrorCode(_aserepFunctions.Sn_L_Tv(_refrigerant, temperature, specificVolume, out result));

        return result;
    }

    public double Sn_V_Tv(double temperature, double specificVolume)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.Sn_V_Tv(_refrigerant, temperature, specificVolume, out result));
        return result;
    }

    public double Surf_B_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.Surf_B_T(_refrigerant, temperature, out result));

        return result;
    }

    public double Surf_C_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.Surf_C_T(_refrigerant, temperature, out result));

        return result;
    }

    public double Surf_D_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.Surf_D_T(_refrigerant, temperature, out result));

        return result;
    }

    public double Surf_L_Tv(double temperature, double specificVolume)
    {
        double result;

        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.L_Less_Index, (int)Aserep.AserepPropertyIndex.Surface, out int equationType);
        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            throw new NotImplementedException("no Liquid functions availible for this fluid");
        }
        CheckAserepErrorCode(_aserepFunctions.Surf_L_Tv(_refrigerant, temperature, specificVolume, out result));

        return result;
    }

    public double Surf_V_Tv(double temperature, double specificVolume)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.Surf_V_Tv(_refrigerant, temperature, specificVolume, out result));
        return result;
    }

    public double T_B_p(double pressure)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.T_B_p(_refrigerant, pressure, out result));

        return result;
    }

    public double T_C_p(double pressure)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.T_C_p(_refrigerant, pressure, out result));
        return result;
    }

    /// <summary>
    /// Per-argument lookup like p_crit; the stored name takes part only in error classification.
    /// </summary>
    public double T_crit(string refrigerant)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.T_crit(refrigerant, out result));

        return result;
    }

    public double T_D_p(double pressure)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.T_D_p(_refrigerant, pressure, out result));

        return result;
    }

    public double T_D_s(double entropy)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.T_D_s(_refrigerant, entropy, out result));

        return result;
    }

    public double T_max(string refrigerant)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.T_max(refrigerant, out result));
        return result;
    }

    public double T_min(string refrigerant)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.T_min(refrigerant, out result));

        return result;
    }

    /// <summary>
    /// Per-argument lookup; this and T_min_liq follow the p_crit pattern.
    /// </summary>
    public double T_min_dew(string refrigerant)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.T_min_dew(refrigerant, out result));

        return result;
    }

    public double T_min_liq(string refrigerant)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.T_min_liq(refrigerant, out result));

        return result;
    }

    public double T_px(double pressure, double quality)
    {
        double result;

        // Ideal-gas fluids get linear interpolation between the two saturation temperatures at
        // this pressure.
        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.P_x_Index, (int)Aserep.AserepPropertyIndex.Temperature, out int equationType);
        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            double TDewGlobal, TBubbleGlobal;

            // Bubble is fetched before dew here, the reverse of h_px. The order only decides which
            // failure is reported first.
            CheckAserepErrorCode(_aserepFunctions.T_B_p(_refrigerant, pressure, out TBubbleGlobal));
            CheckAserepErrorCode(_aserepFunctions.T_D_p(_refrigerant, pressure, out TDewGlobal));

            // Example: TBubble −10, TDew −5, quality 0.4 gives −10 + 0.4 × 5 = −8.
            result = TBubbleGlobal + quality * (TDewGlobal - TBubbleGlobal);
            return result;
        }

        CheckAserepErrorCode(_aserepFunctions.T_px(_refrigerant, pressure, quality, out result));

        return result;
    }

    public double T_L_hp(double enthalpy, double pressure)
    {
        double result, x_dummy;
        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.L_Less_Index, (int)Aserep.AserepPropertyIndex.Temperature, out int equationType);

        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            throw new NotImplementedException("no Liquid functions availible for this fluid");
        }

        // The binding solves for temperature and specific volume together. This method keeps the
        // first output and drops the volume into x_dummy, while v_L_hp calls the same function and
        // keeps the second.
        CheckAserepErrorCode(_aserepFunctions.Tv_L_hp(_refrigerant, enthalpy, pressure, out result, out x_dummy));
        return result;
    }

    public double T_L_hs(double enthalpy, double entropy)
    {
        double result, x_dummy;
        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.L_Less_Index, (int)Aserep.AserepPropertyIndex.Temperature, out int equationType);

        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            throw new NotImplementedException("no Liquid functions availible for this fluid");
        }
        // Same combined solve as T_L_hp, from enthalpy and entropy. v_L_hs reads the other output
        // of this call.
        CheckAserepErrorCode(_aserepFunctions.Tv_L_hs(_refrigerant, enthalpy, entropy, out result, out x_dummy));
        return result;
    }

    public double T_L_ps(double pressure, double entropy)
    {
        double result, x_dummy;
        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.L_Less_Index, (int)Aserep.AserepPropertyIndex.Temperature, out int equationType);

        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            throw new NotImplementedException("no Liquid functions availible for this fluid");
        }
        // Combined solve from pressure and entropy; the volume output is discarded.
        CheckAserepErrorCode(_aserepFunctions.Tv_L_ps(_refrigerant, pressure, entropy, out result, out x_dummy));
        return result;
    }

    public double T_L_pv(double pressure, double specificVolume)
    {
        double result;

        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.L_Less_Index, (int)Aserep.AserepPropertyIndex.Temperature, out int equationType);
        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            throw new NotImplementedException("no Liquid functions availible for this fluid");
        }
        // Unlike the h, s and p based inverses above, this uses a single-output binding call.
        CheckAserepErrorCode(_aserepFunctions.T_L_pv(_refrigerant, pressure, specificVolume, out result));
        return result;
    }


    public double T_V_hp(double enthalpy, double pressure)
    {
        double result, v_dummy;
        // Combined Tv_V_hp solve with no equation-type guard; the temperature is kept and the
        // volume discarded.
        CheckAserepErrorCode(_aserepFunctions.Tv_V_hp(_refrigerant, enthalpy, pressure, out result, out v_dummy));
        return result;
    }

    public double T_V_hs(double enthalpy, double entropy)
    {
        double result, v_dummy;
        // Temperature output of Tv_V_hs, the same call v_V_hs uses for volume.
        CheckAserepErrorCode(_aserepFunctions.Tv_V_hs(_refrigerant, enthalpy, entropy, out result, out v_dummy));
        return result;
    }

    public double T_V_ps(double pressure, double entropy)
    {
        double result, v_dummy;
        // Temperature output of Tv_V_ps, the same call v_V_ps uses for volume.
        CheckAserepErrorCode(_aserepFunctions.Tv_V_ps(_refrigerant, pressure, entropy, out result, out v_dummy));
        return result;
    }

    public double T_V_pv(double pressure, double specificVolume)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.T_V_pv(_refrigerant, pressure, specificVolume, out result));
        return result;
    }

    public double T_hp(double enthalpy, double pressure)
    {
        double result, v_dummy;
        // Only the temperature output of the combined call is used. v_hp reads the volume output.
        CheckAserepErrorCode(_aserepFunctions.Tv_hp(_refrigerant, enthalpy, pressure, out result, out v_dummy));
        return result;
    }

    public double T_pv(double pressure, double specificVolume)
    {
        double result;
        // No phase qualifier and no guard; the status code alone decides success.
        CheckAserepErrorCode(_aserepFunctions.T_pv(_refrigerant, pressure, specificVolume, out result));
        return result;
    }

    public double v_B_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.v_B_T(_refrigerant, temperature, out result));

        return result;
    }

    public double v_crit(string refrigerant)
    {
        double result;

        // Per-argument lookup like p_crit.
        CheckAserepErrorCode(_aserepFunctions.v_crit(refrigerant, out result));

        return result;
    }

    public double v_D_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.v_D_T(_refrigerant, temperature, out result));

        return result;
    }

    public double v_max(string refrigerant)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.v_max(refrigerant, out result));

        return result;
    }

    public double v_min(string refrigerant)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.v_min(refrigerant, out result));

        return result;
    }

    public double v_Tx(double temperature, double quality)
    {
        double result;

        // Ideal-gas fluids get interpolation between the two saturated volumes at the given
        // temperature.
        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.P_x_Index, (int)Aserep.AserepPropertyIndex.Specific_Volume, out int equationType);
        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            double vDewGlobal, vBubbleGlobal;
            CheckAserepErrorCode(_aserepFunctions.v_D_T(_refrigerant, temperature, out vDewGlobal));
            CheckAserepErrorCode(_aserepFunctions.v_B_T(_refrigerant, temperature, out vBubbleGlobal));

            // Example: vBubble 0.001, vDew 0.05, quality 0.2 gives 0.001 + 0.2 × 0.049 = 0.0108.
            result = vBubbleGlobal + quality * (vDewGlobal - vBubbleGlobal);
            return result;
        }

        CheckAserepErrorCode(_aserepFunctions.v_Tx(_refrigerant, temperature, quality, out result));
        return result;
    }

    public double v_px(double pressure, double quality)
    {
        double result;

        // Follows h_px: for an ideal-gas fluid, find both saturation temperatures at the pressure
        // first, then the volume at each.
        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.P_x_Index, (int)Aserep.AserepPropertyIndex.Specific_Volume, out int equationType);
        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            double TDewGlobal, TBubbleGlobal, vDewGlobal, vBubbleGlobal;

            CheckAserepErrorCode(_aserepFunctions.T_B_p(_refrigerant, pressure, out TBubbleGlobal));
            CheckAserepErrorCode(_aserepFunctions.T_D_p(_refrigerant, pressure, out TDewGlobal));
            // Each saturated volume uses its own saturation temperature, as in h_px.
            CheckAserepErrorCode(_aserepFunctions.v_D_T(_refrigerant, TDewGlobal, out vDewGlobal));
            CheckAserepErrorCode(_aserepFunctions.v_B_T(_refrigerant, TBubbleGlobal, out vBubbleGlobal));

            result = vBubbleGlobal + quality * (vDewGlobal - vBubbleGlobal);
            return result;
        }

        CheckAserepErrorCode(_aserepFunctions.v_px(_refrigerant, pressure, quality, out result));
        return result;
    }

    public double v_L_hp(double enthalpy, double pressure)
    {
        double result, temperature_dummy;

        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.L_Less_Index, (int)Aserep.AserepPropertyIndex.Specific_Volume, out int equationType);
        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            throw new NotImplementedException("no Liquid functions availible for this fluid");
        }

        // Reads the second output of Tv_L_hp, the reverse of T_L_hp, which keeps the first.
        CheckAserepErrorCode(_aserepFunctions.Tv_L_hp(_refrigerant, enthalpy, pressure, out temperature_dummy, out result));
        return result;
    }

    public double v_L_hs(double enthalpy, double entropy)
    {
        double result, temperature_dummy;
        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.L_Less_Index, (int)Aserep.AserepPropertyIndex.Specific_Volume, out int equationType);

        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            throw new NotImplementedException("no Liquid functions availible for this fluid");
        }

        // Volume output of the same Tv_L_hs call that T_L_hs uses for temperature.
        CheckAserepErrorCode(_aserepFunctions.Tv_L_hs(_refrigerant, enthalpy, entropy, out temperature_dummy, out result));
        return result;
    }

    public double v_L_ps(double pressure, double entropy)
    {
        double result, temperature_dummy;
        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.L_Less_Index, (int)Aserep.AserepPropertyIndex.Specific_Volume, out int equationType);

        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            throw new NotImplementedException("no Liquid functions availible for this fluid");
        }

        // Volume output of the same Tv_L_ps call that T_L_ps uses for temperature.
        CheckAserepErrorCode(_aserepFunctions.Tv_L_ps(_refrigerant, pressure, entropy, out temperature_dummy, out result));
        return result;
    }

    public double v_L_Tp(double temperature, double pressure)
    {
        double result;

        // Like h_L_Tv, an ideal-gas fluid falls back to a saturation value instead of throwing.
        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.L_Less_Index, (int)Aserep.AserepPropertyIndex.Specific_Volume, out int equationType);
        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            // The fallback is v_B_T at the given temperature, so pressure has no effect on this
            // path.
            CheckAserepErrorCode(_aserepFunctions.v_B_T(_refrigerant, temperature, out result));
            return result;
        }

        CheckAserepErrorCode(_aserepFunctions.v_L_Tp(_refrigerant, temperature, pressure, out result));
        return result;
    }

    public double v_V_Tp(double temperature, double pressure)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.v_V_Tp(_refrigerant, temperature, pressure, out result));
        return result;
    }

    public double v_Tp(double temperature, double pressure)
    {
        double result;
        CheckAserepErrorCode(_aserepFunctions.v_Tp(_refrigerant, temperature, pressure, out result));
        return result;
    }

    public double v_hp(double enthalpy, double pressure)
    {
        double result, temperature_dummy;
        // There is no caching between T_hp and v_hp, so asking for both temperature and volume
        // runs the Tv_hp solve twice.
        CheckAserepErrorCode(_aserepFunctions.Tv_hp(_refrigerant, enthalpy, pressure, out temperature_dummy, out result));
        return result;
    }

    public double v_V_hp(double enthalpy, double pressure)
    {
        double result, temperature_dummy;
        // Volume from the combined Tv_V_hp solve, with no equation-type guard.
        CheckAserepErrorCode(_aserepFunctions.Tv_V_hp(_refrigerant, enthalpy, pressure, out temperature_dummy, out result));
        return result;
    }

    public double v_V_hs(double enthalpy, double entropy)
    {
        double result, temperature_dummy;
        CheckAserepErrorCode(_aserepFunctions.Tv_V_hs(_refrigerant, enthalpy, entropy, out temperature_dummy, out result));
        return result;
    }

    public double v_V_ps(double pressure, double entropy)
    {
        double result, temperature_dummy;
        CheckAserepErrorCode(_aserepFunctions.Tv_V_ps(_refrigerant, pressure, entropy, out temperature_dummy, out result));
        return result;
    }

    public double Visc_B_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.Visc_B_T(_refrigerant, temperature, out result));

        return result;
    }

    public double Visc_C_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.Visc_C_T(_refrigerant, temperature, out result));

        return result;
    }

    public double Visc_D_T(double temperature)
    {
        double result;

        CheckAserepErrorCode(_aserepFunctions.Visc_D_T(_refrigerant, temperature, out result));

        return result;
    }

    public double Visc_L_Tv(double temperature, double specificVolume)
    {
        double result;

        // Guarded with the Viscosity property index; an ideal-gas fluid throws before the binding
        // call.
        _aserepFunctions.fluid_equation_type(_refrigerant, (int)Aserep.EquationID.L_Less_Index, (int)Aserep.AserepPropertyIndex.Viscosity, out int equationType);
        if (equationType == (int)Aserep.EquationType.IdealGas)
        {
            throw new NotImplementedException("no Liquid functions availible for this fluid");
        }

        CheckAserepErrorCode(_aserepFunctions.Visc_L_Tv(_refrigerant, temperature, specificVolume, out result));

        return result;
    }

    public double Visc_V_Tv(double temperature, double specificVolume)
    {
        double result;
        // Unguarded like the other per-phase V methods; the status code alone decides success.
        CheckAserepErrorCode(_aserepFunctions.Visc_V_Tv(_refrigerant, temperature, specificVolume, out result));
        return result;
    }
}
