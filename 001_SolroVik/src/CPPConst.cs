using System;

namespace SolroVik
{
   // The property numbers of PhysPropDirect's iPhysQuantity, under the names each dispatcher uses.
   // 0 to 21 are the values of CPhysPropCalculator.ppProperty (16 to 18 are answered before any
   // dispatcher runs); 23 to 27 are the state properties a caller can ask for by number only.

   /// <summary>Property numbers as PPD_TP switches on them.</summary>
   class ePQ
   {
      public const long ptTransitionTemp = 0;                        // saturation pressure at T
      public const long ptTransitionPressure = 1;                    // saturation temperature at p
      public const long ptDensityTransitionLiquid = 2;
      public const long ptDensityTransitionVapor = 3;
      public const long ptThermalConductivityTransitionLiquid = 4;
      public const long ptThermalConductivityTransitionVapor = 5;
      public const long ptCP_J_per_kg_K_relative_to_temp = 6;
      public const long ptCPTransitionVapor = 7;
      public const long ptViscosityTransitionLiquid = 8;
      public const long ptViscosityTransitionVapor = 9;
      public const long ptLatentHeat = 10;
      public const long ptSurfaceTension = 11;
      public const long ptEnthalpyTransitionLiquid = 12;
      public const long ptEnthalpyTransitionVapor = 13;
      public const long ptEntropyTransitionLiquid = 14;
      public const long ptEntropyTransitionVapor = 15;
      public const long ptTransitionQuality = 19;                    // glide
      public const long ptTriplePointTemp = 20;                      // freezing point
      public const long ptEnthalpy = 23;
      public const long ptDensity = 24;
      public const long ptEntropy = 25;
      public const long ptVelocityTransitionLiquid = 26;
      public const long ptVelocityTransitionVapor = 27;
   }

   /// <summary>Property numbers as PPD_TQ switches on them.</summary>
   enum M_CALCTYPE
   {
      TQ_P = 0,
      TQ_D = 1,
      TQ_HL = 2,
      TQ_HV = 3,
      TQ_KL = 4,
      TQ_KV = 5,
      TQ_CPL = 6,
      TQ_CPV = 7,
      TQ_VL = 8,
      TQ_VV = 9,
      TQ_HF = 10,
      TQ_SL = 11,
      TQ_INL = 12,
      TQ_INV = 13,
      TQ_ENL = 14,
      TQ_ENV = 15,
      TQ_DTQ = 19,
      TQ_TT = 20,
      TQ_EK = 21,
      TQ_H = 23,
      TQ_R = 24,
      TQ_S = 25,
      TQ_SS = 26,
      TQ_SV = 27
   }

   /// <summary>Property numbers as PPD_Mixture_PQ switches on them.</summary>
   class CPPConst
   {
      public const int iPQ_t = 1;
      public const int iPQ_Rho_L = 2;
      public const int iPQ_Rho_V = 3;
      public const int iPQ_K_L = 4;
      public const int iPQ_K_V = 5;
      public const int iPQ_Cp_L = 6;
      public const int iPQ_Cp_V = 7;
      public const int iPQ_Vis_L = 8;
      public const int iPQ_Vis_V = 9;
      public const int iPQ_H_LV = 10;
      public const int iPQ_Sig_LV = 11;
      public const int iPQ_Hl = 12;
      public const int iPQ_Hv = 13;
      public const int iPQ_Sl = 14;
      public const int iPQ_Sv = 15;
      public const int iPQ_DelT = 19;
      public const int iPQ_p = 20;
      public const int iPQ_Xd = 21;
      public const int iPQ_h = 23;
      public const int iPQ_Rho = 24;
      public const int iPQ_s = 25;
      public const int iPQ_W_L = 26;
      public const int iPQ_W_V = 27;
   }

   /// <summary>
   /// The phase a saturated property is taken on, passed as the quality of a "TQ" input: 0 is the
   /// bubble (liquid) side, 1 the dew (vapour) side.
   /// </summary>
   enum M_PHASEID
   {
      FS_LIQUID = 0,
      FS_VAPOR = 1
   }

   public partial class CPhysPropCalculator
   {
      /// <summary>A property that cannot be had for the state, the -1e+35 "no value" marker.</summary>
      private const double dErrorValue = -1e+35;
      /// <summary>A property number that PPD_TP does not know.</summary>
      private const double dUndefinedRef = -999997;

      /// <summary>
      /// The ASEREP library gives its values in SI base units (K, Pa, kg/m^3, J/kg, J/kg-K, Pa-s,
      /// W/m-K, N/m, m/s), molar mass in kg/kmol. psUnit ("SI with C") is the SI base set here,
      /// and a value with no unit given is read the same way: PhysPropDirect and its helpers turn K
      /// into C, Pa-s into cP and kg/mol into g/mol themselves. So only molar mass changes here,
      /// from kg/kmol to kg/mol; a non-numeric value (an error text) comes back as it is.
      /// </summary>
      private dynamic ConvertUnits(string InpCode, string Units, string FluidName, dynamic Prop1, dynamic Prop2)
      {
         if (InpCode == "-M" && CAPPUtil.IsNumeric(Prop1))
         {
            return Prop1 / 1000.0;
         }
         return Prop1;
      }
   }
}
