using System;

namespace SolroVik
{
   class CASRAux
   {
      public const double dblUNDEF = -1e+35;

      public static Int16 pv_V_Th(string strRef, double T, double h, ref double p, ref double v)
      {
         //pv_V_Th: Parent process to calculate the pressure and specific volume from T and h at the conditions
         //         of the vapor phase.
         // Inputs:   strRef = Reference Fluid dir name
         //           T      = Temperature [K]
         //           h      = Enthalpy [J/kg]
         // Outputs:  p      = Pressure [Pa]
         //           v      = Specific volume [m3/kg]

         Int16 pv_V_ThRet = 1;
         bool blnOk = false;
         double p_Aux = dblUNDEF;
         double v_Aux = dblUNDEF;
         double Taux_ini = dblUNDEF;
         double Taux_fin = dblUNDEF;
         // Starts at -1 so the loop allows up to 52 corrective passes before iCont exceeds 50 and
         // the call fails.
         Int16 iCont = -1;
         // The first pass evaluates pressure at the requested temperature itself; later passes use
         // a corrected guess.
         Taux_ini = T;
         while (!(blnOk) && (iCont <= 50))
         {
            if (CASRDecl.p_D_T(strRef, Taux_ini, ref p_Aux) != 0)
            {
               blnOk = false;
               // Any failure from the native call stops the iteration; v is left unchanged and
               // only p is set to dblUNDEF.
               pv_V_ThRet = 1;
               p = dblUNDEF;
               return pv_V_ThRet;
            }
            if (CASRDecl.Tv_V_hp(strRef, h, p_Aux, ref Taux_fin, ref v_Aux) != 0)
            {
               blnOk = false;
               pv_V_ThRet = 1;
               p = dblUNDEF;
               return pv_V_ThRet;
            }
            // Converged when T and the computed temperature agree to four decimals, i.e. within
            // 0.00005 K.
            if (Math.Abs(Math.Round((T - Taux_fin), 4)) != 0)
            {
               // Shifts the current guess by the error of the computed temperature: if T is 300 K
               // and a 300 K guess returns 302 K, the next pass starts from 298 K.
               Taux_ini = Taux_ini - (Taux_fin - T);
               blnOk = false;
               iCont++;
            }
            else
            {
               blnOk = true;
            }
         }
         if (iCont > 50)
         {
            pv_V_ThRet = 1;
            p = dblUNDEF;
            return pv_V_ThRet;
         }
         else
         {
            p = p_Aux;
            v = v_Aux;
            pv_V_ThRet = 0;
         }
         return pv_V_ThRet;
      }

      public static Int16 pv_L_Th(string strRef, double T, double h, ref double p, ref double v)
      {
         //pv_L_Th: Parent process to calculate the pressure and specific volume from T and h at the conditions
         //         of the liquid phase.
         // Inputs:   T      = Temperature [K]
         //           h      = Enthalpy [J/kg]
         // Outputs:  p      = Pressure [Pa]
         //           v      = Specific volume [m3/kg]

         Int16 pv_L_ThRet = 1;
         bool blnOk = false;
         double p_Aux = dblUNDEF;
         double v_Aux = dblUNDEF;
         double Taux_ini = dblUNDEF;
         double Taux_fin = dblUNDEF;
         Int16 iCont = -1;
         Taux_ini = T;
         while (!(blnOk) && (iCont <= 50))
         {
            // Same scheme as pv_V_Th, but pressure is taken from p_B_T and the inverse from
            // Tv_L_hp for the liquid side.
            if (CASRDecl.p_B_T(strRef, Taux_ini, ref p_Aux) != 0)
            {
               blnOk = false;
               pv_L_ThRet = 1;
               p = dblUNDEF;
               return pv_L_ThRet;
            }
            if (CASRDecl.Tv_L_hp(strRef, h, p_Aux, ref Taux_fin, ref v_Aux) != 0)
            {
               blnOk = false;
               pv_L_ThRet = 1;
               p = dblUNDEF;
               return pv_L_ThRet;
            }
            if (Math.Abs(Math.Round((T - Taux_fin), 4)) != 0)
            {
               Taux_ini = Taux_ini - (Taux_fin - T);
               blnOk = false;
               iCont++;
            }
            else
            {
               blnOk = true;
            }
         }
         if (iCont > 50)
         {
            pv_L_ThRet = 1;
            p = dblUNDEF;
            return pv_L_ThRet;
         }
         else
         {
            p = p_Aux;
            v = v_Aux;
            pv_L_ThRet = 0;
         }
         return pv_L_ThRet;
      }
   }
}
