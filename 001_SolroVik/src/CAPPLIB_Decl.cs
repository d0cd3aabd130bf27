/*
 * Holds shared static state and constants, plus helpers that turn property identifiers into unit
 * strings and turn error text into exceptions. CheckForError treats a non-empty message whose
 * first byte is nonzero as a failure. It strips null characters, gets a numeric code from
 * GetErrCodeFromStrMsg by matching the sERR phrases, and throws an Exception carrying that code,
 * sCMP_SOURCENAME and the procedure name.
 */
using System;

namespace SolroVik
{
   class CAPPLIB_Decl
   {
      /// <summary>
      /// These public static fields are mutable state shared across the whole process; the arrays
      /// start with three elements each and iPath starts at -999.
      /// </summary>
      public static string psEM = "";
      public static double[] pdblConc = new double[3];
      public static int iPath = -999;
      public static int[] pintFluid = new int[3];
      public static string SFlPath = "";

//----- Global Defines FLUID DB connection -----------------------------------------

      public const double dblUNDEF = -1e35;
      public const float flUNDEF = -1e35F;
      public const int iNULL_ASCII = 0; // Null char.
      public const int iSIDE = 1;

      public const string FluidsDir = "AserepFluids";
      public const string ALibDir = "Aserep";
      public const string sCMP_SOURCENAME = "ASEREP.DLL";

//----- Physical Properties Errors  -----------------------------------------------

      public const string sERR1 = "Could not read data";
      public const string sERR2 = "Could not open";
      public const string sERR3 = "Not valid";
      public const string sERR4 = "Fluid not set";
      /// <summary>
      /// Each warning text begins with its own code, such as W001, then an underscore and the
      /// message.
      /// </summary>
      public const string sWAR1 = "W001_Quality calculation not appliable to the active fluid";
      public const string sWAR2 = "W002_2Phase fluid: subcooled liquid";
      public const string sWAR3 = "W003_2Phase fluid: superheated vapor";
      public const string sWAR4 = "W004_GetQuality_GivenHP: the calculated latent heat (Hv-Hl) is 0!";
      public const string sWAR5 = "W005_GetQuality_GivenHP: No convergence on quality calculation!";

//----- Units ---------------------------------------------------------------------

      public static string GetPhysPropUnit(CPhysPropCalculator.ppProperty ePhysProp)
      {
         CPhysPropUnit Punits = new CPhysPropUnit();
         string ret = "";

         // Liquid and vapor variants of a property share one unit; any property not listed gets
         // "-".
         switch (ePhysProp)
         {
            case CPhysPropCalculator.ppProperty.ppSATURATION_TEMPERATURE:                    
            case CPhysPropCalculator.ppProperty.ppCRITICAL_TEMPERATURE:
            case CPhysPropCalculator.ppProperty.ppGLIDE:
            case CPhysPropCalculator.ppProperty.ppFREEZING_POINT:
            ret = Punits.uTemperature();
            break;
            case CPhysPropCalculator.ppProperty.ppSATURATION_PRESSURE:
            case CPhysPropCalculator.ppProperty.ppCRITICAL_PRESSURE:
            ret = Punits.uPressure();
            break;
            case CPhysPropCalculator.ppProperty.ppDENSITY_LIQUID:
            case CPhysPropCalculator.ppProperty.ppDENSITY_VAPOR :
            ret = Punits.uDensity();
            break;
            case CPhysPropCalculator.ppProperty.ppENTHALPY_LIQUID:
            case CPhysPropCalculator.ppProperty.ppENTHALPY_VAPOR:
            ret = Punits.uEnthalpy();
            break;
            case CPhysPropCalculator.ppProperty.ppENTROPY_LIQUID:
            case CPhysPropCalculator.ppProperty.ppENTROPY_VAPOR:
            ret = Punits.uEntropy();
            break;
            case CPhysPropCalculator.ppProperty.ppLATENT_HEAT:
            ret = Punits.uLatentHeat();
            break;
            case CPhysPropCalculator.ppProperty.ppMOLECULAR_WEIGHT:
            ret = Punits.uMolecularWeight();
            break;
            case CPhysPropCalculator.ppProperty.ppSPECIFIC_HEAT_LIQUID: 
            case CPhysPropCalculator.ppProperty.ppSPECIFIC_HEAT_VAPOR:
            ret = Punits.uSpecificHeat();
            break;
            case CPhysPropCalculator.ppProperty.ppSURFACE_TENSION:
            ret = Punits.uSurfaceTension();
            break;
            case CPhysPropCalculator.ppProperty.ppTHERMAL_CONDUCTIVITY_LIQUID: 
            case CPhysPropCalculator.ppProperty.ppTHERMAL_CONDUCTIVITY_VAPOR:
            ret = Punits.uThermalConductivity();
            break;
            case CPhysPropCalculator.ppProperty.ppVISCOSITY_LIQUID:
            case CPhysPropCalculator.ppProperty.ppVISCOSITY_VAPOR:
            ret = Punits.uViscosity();
            break;
            default:
            ret = "-";
            break;
         }
         return ret;
      }

      public static void CheckForError(string sStr, string sPROCEDURE = "")
      {
         string s = "";
         int err = -1;

         try
         {
            // An empty string, or one whose first byte is 0, means no error and nothing is thrown;
            // the emptiness test must come first because Asc reads byte 0.
            if (!String.IsNullOrEmpty(sStr) && CAPPUtil.Asc(sStr[0].ToString()) != 0)
            {
               // Null characters are removed throughout, so text padded with zeros keeps only its
               // readable part.
               s = sStr.Replace(CAPPUtil.Chr(0), "");
               err = GetErrCodeFromStrMsg(s);

               // Example: with procedure "X" and a message holding "Fluid not set", the text is
               // the ppFluidNotSet code number, then "ASEREP.DLL-X", a newline and the cleaned
               // message; with no match the prefix is -1.
               throw new Exception(Convert.ToString(err) + CAPPLIB_Decl.sCMP_SOURCENAME + "-" +
                  sPROCEDURE + Environment.NewLine + s);
            }
         }
         catch
         {
            throw;
         }
      }
      public static int GetErrCodeFromStrMsg(string sStr)
      {
         int ret = -1;
         string sS = "";


         sS = sStr.Replace(CAPPUtil.Chr(0), "");

         // Checks run in sERR1 to sERR4 order and the first hit wins; IndexOf > 0 only counts a
         // phrase starting after the first character, and no hit leaves -1.
         if (sS.IndexOf(sERR1) > 0)
         {
            ret = Convert.ToInt32(CPhysPropCalculator.ppError.ppaNotReadData);
            return ret;
         }
         if (sS.IndexOf(sERR2) > 0)
         {
            ret = Convert.ToInt32(CPhysPropCalculator.ppError.ppNotOpenBnr);
            return ret;
         }
         if (sS.IndexOf(sERR3) > 0)
         {
            ret = Convert.ToInt32(CPhysPropCalculator.ppError.ppNotValidProperty);
            return ret;
         }
         if (sS.IndexOf(sERR4) > 0)
         {
            ret = Convert.ToInt32(CPhysPropCalculator.ppError.ppFluidNotSet);
            return ret;
         }
         return ret;
      }
   }
}
