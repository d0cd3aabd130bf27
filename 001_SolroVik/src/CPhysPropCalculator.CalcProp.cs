/*
 * Validates both input properties, points the fluid library at its data directory and, when an
 * input code is given, derives the phase code via GetPhaseInput. Errors go into the shared ierr
 * and herr fields, and CalcProp swallows any exception, leaving those fields as last set.
 */
using System;


namespace SolroVik
{
    public partial class CPhysPropCalculator
    {
        private void CalcProp(string FluidName, string InpCode, ref string PPFCode, string Units, ref dynamic Prop1, ref dynamic Prop2, double quality = -1e+35)
        {
            int InputDone1 = 0;
            int InputDone2 = 0;
            // Cleared first so that each early return below reports the status of the step that
            // stopped it.
            ierr = 0;
            herr = "";

            try
            {
                ChkInProp(Prop1, ref InputDone1);
                if (ierr != 0) return;
                ChkInProp(Prop2, ref InputDone2);
                if (ierr != 0) return;

                SetupDir(out CAPPLIB_Decl.SFlPath);
                CAPPLIB_Decl.iPath = CASRDecl.set_fluid_path(CAPPLIB_Decl.SFlPath);
                if (CAPPLIB_Decl.iPath != 0)
                {
                    ierr = -1;

                    return;
                }

                if (InputDone1 != 0)
                {
                    ierr = 1;
                    herr = Trim2("Inputs are missing");
                    return;  // # need 1 input
                }

                // A null code is handled like an empty one, so PPFCode stays unchanged.
                if (InpCode == null) { InpCode = ""; }

                if (InpCode != "")
                {
                    PPFCode = GetPhaseInput(FluidName, InpCode, ref Prop1, ref Prop2, InputDone1, InputDone2, quality);
                }

            }
            catch
            {
            }


        }




        private void CalcSetup(string FluidName, string InpCode, string Units, dynamic Prop1, dynamic Prop2)
        {
            if (FluidName.Trim() == "")
            {
                herr = Trim2("Invalid inputs");
                return;
            }
            ConvertUnits(InpCode, Units, FluidName, Prop1, Prop2);
            // Reached only after conversion returns; a blank fluid name keeps its message instead.
            herr = "";
        }
    }
}
