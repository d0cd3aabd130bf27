/*
 * Computes one property of a named two-component mixture from a pressure-or-temperature value and
 * a composition value, returning a double. It always derives three temperatures at dblProp1
 * through Temperature: one at composition 0, one at composition 1 and one at the caller's
 * composition. Saturated-liquid properties are evaluated at the first with the TBUB code and
 * saturated-vapor properties at the second with TDEW. A few quantities use the third temperature,
 * or go straight to the general routines with the caller's own input code. Each helper result is
 * used only when CAPPUtil.IsNumeric accepts it, so a failed call leaves the error value in place.
 */
using System;

namespace SolroVik {
    public partial class CPhysPropCalculator {
        #region  basic property calculations.
        /// <summary>
        /// 二元混合物の物性を求める。
        /// 
        /// 入力物性のうち、圧力と質量分率を除いた物性の値は、
        /// 気液混合物の場合には、飽和液の値として扱われる.
        /// </summary>
        /// <param name="lngPhysQuantity">求める物性の番号を指定する（CPPConst）</param>
        /// <param name="sFluidName">二元混合物の名称。NH3/H2O など。</param>
        /// <param name="dblProp1">圧力または温度。</param>
        /// <param name="dblProp2">モル分率または質量分率。</param>
        /// <returns>物性値</returns>
        private double PPD_Mixture_PQ(long lngPhysQuantity,string sFluidName, string sinpCode, string sText,
            double dblProp1, double dblProp2) {
            // 沸点と露点を求める。
            double dTb = dErrorValue, dTd = dErrorValue, dTx = dErrorValue;
            // Holds each helper's raw result. Being dynamic, it can carry numeric or non-numeric
            // returns, and every use checks it with CAPPUtil.IsNumeric before casting.
            dynamic oTemp = null ;
            // Starts as dErrorValue, so a branch whose call fails returns that value. The catch
            // block returns whatever PropValue holds, which is dErrorValue unless a branch already
            // assigned it.
            double PropValue = dErrorValue;
            try {
                // These two codes are paired with the temperatures below: liquid-side calls get
                // TBUB with dTb, and vapor-side calls get TDEW with dTd.
                string strBubbleInp = "TBUB";       //'  沸点の計算のインプットコード
                string strDewInp = "TDEW";          //'  露点の計算のインプットコード
                // 沸点の計算
                oTemp = Temperature(sFluidName, sinpCode, sText, dblProp1, 0, -1e+35);
                // All three Temperature calls run for every requested quantity, including those
                // that use none of them. The bubble-side call passes composition 0 plus an extra
                // -1e+35 argument.
                if (CAPPUtil.IsNumeric(oTemp)) dTb = (double)oTemp;
                // 露点の計算
                oTemp = Temperature(sFluidName, sinpCode, sText, dblProp1, 1);
                if (CAPPUtil.IsNumeric(oTemp)) dTd = (double)oTemp;
                // 温度または圧力から温度
                oTemp = Temperature(sFluidName, sinpCode, sText, dblProp1, dblProp2);
                // oTemp keeps this result, and the iPQ_t case in the switch tests oTemp rather
                // than dTx.
                if (CAPPUtil.IsNumeric(oTemp)) dTx = (double)oTemp;
                if (lngPhysQuantity == CPPConst.iPQ_t) {
                    // Compositions that round to 0 at six decimals take the bubble-side value.
                    // Those that round to 1, or where dblProp2 equals -1e+35, take the dew-side
                    // value and skip dTx. For example, 0.9999996 gives Math.Round(-0.0000004, 6) =
                    // 0 and returns dTd - CtoK.
                    if (Math.Round(dblProp2, 6) == 0.0) {
                        PropValue = dTb;
                        // Temperatures are returned after subtracting CtoK, whereas the property
                        // calls below receive the unshifted dTb, dTd and dTx.
                        return PropValue - CtoK;
                    } else if (Math.Round(dblProp2 - 1, 6) == 0.0 || Math.Round(dblProp2 / -1e+35 - 1, 6) == 0.0) {
                        PropValue = dTd;
                        return PropValue - CtoK;
                    }
                }
                switch (lngPhysQuantity) {
                    case CPPConst.iPQ_t:
                        //'  温度の計算の場合
                        if (CAPPUtil.IsNumeric(oTemp)) {
                            // Reached only for compositions between the rounded 0 and 1 cases.
                            // Nothing has reassigned oTemp since the dTx call, so it still holds
                            // that result.
                            PropValue = dTx - CtoK;
                        }
                        break;
                    case CPPConst.iPQ_Rho_L:
                        //'  飽和液密度の計算の場合
                        oTemp = LiquidDensity(sFluidName, strBubbleInp, sText, dTb);
                        if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)oTemp;
                        break;
                    case CPPConst.iPQ_Rho_V:
                        //'  飽和蒸気密度の計算の場合
                        oTemp = VaporDensity(sFluidName, strDewInp, sText, dTd);
                        if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)oTemp;
                        break;
                    // The trailing 0 or 1 in these liquid and vapor calls follows the phase: 0
                    // goes with the bubble inputs and 1 with the dew inputs.
                    case CPPConst.iPQ_K_L:
                        //'  飽和液の熱伝導率の計算の場合
                        oTemp = ThermalConductivity(sFluidName, strBubbleInp, sText, dTb, 0);
                        if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)oTemp;
                        break;
                    case CPPConst.iPQ_K_V:
                        //'  飽和蒸気の熱伝導率の計算の場合
                        oTemp = ThermalConductivity(sFluidName, strDewInp, sText, dTd, 1);
                        if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)oTemp;
                        break;
                    case CPPConst.iPQ_Cp_L:
                        //'  飽和液の定圧比熱の計算の場合
                        oTemp = LiquidCp(sFluidName,strBubbleInp,sText,dTb, 0);
                        if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)oTemp;
                        break;
                    case CPPConst.iPQ_Cp_V:
                        //'  飽和蒸気の定圧比熱の計算の場合
                        oTemp = VaporCp(sFluidName,strDewInp,sText,dTd, 1);
                        if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)oTemp;
                        break;
                    case CPPConst.iPQ_Vis_L:
                        //'  飽和液の粘度の計算の場合
                        oTemp = Viscosity(sFluidName, strBubbleInp, sText, dTb, 0);
                        // The multiplication happens on the dynamic oTemp before the cast, so the
                        // caller gets the value scaled by 1000.
                        if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)(oTemp * 1000);   //Pa-s → mPa-s;
                        break;
                    case CPPConst.iPQ_Vis_V:
                        //'  飽和蒸気の粘度の計算の場合
                        oTemp = Viscosity(sFluidName, strDewInp, sText, dTd, 1);
                        if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)(oTemp * 1000); //Pa-s → mPa-s;
                        break;
                    case CPPConst.iPQ_H_LV:
                        //'  蒸発潜熱の計算の場合
                        if (dblProp2 >= 0 && dblProp2 <= 1) {
                            if (Math.Round(dblProp2, 6) == 0.0) {
                                oTemp = LatentHeat(sFluidName, strBubbleInp, sText, dTb);
                            } else if (Math.Round(dblProp2 - 1, 6) == 0.0) {
                                oTemp = LatentHeat(sFluidName, strDewInp, sText, dTd);
                            } else {
                                oTemp = LatentHeat(sFluidName, "TQ", sText, dTx, dblProp2);
                            }
                            if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)oTemp;
                        }
                        break;
                    case CPPConst.iPQ_Sig_LV:
                        //'  液体の表面張力の計算の場合
                        oTemp = SurfaceTension(sFluidName, "TQ", sText, dTx, 0);
                        // Surface tension uses the TQ code at dTx with a fixed 0, so the caller's
                        // composition affects it only through dTx.
                        if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)oTemp;
                        break;
                    case CPPConst.iPQ_Hl:
                        //'  飽和液のエンタルピーの計算の場合
                        oTemp = LiquidEnthalpy(sFluidName, strBubbleInp, sText, dTb, dblProp2);
                        // Unlike the other saturated cases, the enthalpy and entropy calls also
                        // pass the caller's composition dblProp2 alongside the bubble or dew
                        // inputs.
                        if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)oTemp;
                        break;
                    case CPPConst.iPQ_Hv:
                        //'  飽和蒸気のエンタルピーの計算パターン
                        oTemp = VaporEnthalpy(sFluidName, strDewInp, sText, dTd, dblProp2);
                        if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)oTemp;
                        break;
                    case CPPConst.iPQ_Sl:
                        //'  飽和液のエントロピーの計算の場合
                        oTemp = LiquidEntropy(sFluidName, strBubbleInp, sText, dTb, dblProp2);
                        if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)oTemp;
                        break;
                    case CPPConst.iPQ_Sv:
                        //'  飽和蒸気のエントロピーの計算の場合
                        oTemp = VaporEntropy(sFluidName, strDewInp, sText, dTd, dblProp2);
                        if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)oTemp;
                        break;
                    case CPPConst.iPQ_DelT:
                        //'  飽和蒸気温度から飽和液温度を引いた値を求める。
                        PropValue = dTd - dTb;
                        break;
                    case CPPConst.iPQ_p:
                        //'  トリプルポイントを求める場合
                        oTemp = Temperature(sFluidName, "trip", sText);
                        // Ignores dblProp1 and dblProp2 and asks Temperature only with the trip
                        // code.
                        if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)oTemp;
                        break;
                    case CPPConst.iPQ_Xd:
                        //'  wは重量分率　Xはモル分率
                        oTemp = dblProp2;
                        // The composition passes through unchanged; no conversion between mass and
                        // mole fractions happens here.
                        PropValue = (double)oTemp;
                        break;
                    case CPPConst.iPQ_h:
                        //'  エンタルピーの計算パターン
                        oTemp = Enthalpy(sFluidName, sinpCode, sText, dblProp1, dblProp2);
                        // Enthalpy, density and entropy bypass the three derived temperatures and
                        // use the caller's input code with both inputs.
                        if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)oTemp;
                        break;
                    case CPPConst.iPQ_Rho:
                        //'  密度の計算パターン
                        oTemp = Density(sFluidName, sinpCode, sText, dblProp1, dblProp2);
                        if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)oTemp;
                        break;
                    case CPPConst.iPQ_s:
                        //'  エントロピーの計算パターン
                        oTemp = Entropy(sFluidName, sinpCode, sText, dblProp1, dblProp2);
                        if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)oTemp;
                        break;
                    case CPPConst.iPQ_W_L:
                        //'  飽和液の音速の計算の場合
                        oTemp = SpeedOfSound(sFluidName, strBubbleInp, sText, dTb, 0);
                        if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)oTemp;
                        break;
                    case CPPConst.iPQ_W_V:
                        //'  飽和蒸気の音速の計算の場合
                        oTemp = SpeedOfSound(sFluidName, strDewInp, sText, dTd, 1);
                        if (CAPPUtil.IsNumeric(oTemp)) PropValue = (double)oTemp;
                        break;
                    default:
                        //'  引数が正しくない場合、
                        PropValue = dUndefinedRef;
                        break;
                }
            } catch {
                // Any exception from the helpers or the casts is swallowed, and the current
                // PropValue is returned.
                return PropValue;
            }
            return PropValue;
        }
        #endregion
    }
}
