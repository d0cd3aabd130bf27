/*
 * Turns a state point given as temperature, pressure and quality into refrigerant property values
 * and phase labels. GetFluidState and GetAllPhysProp both go through GetPhysProp. GetPhysProp
 * picks the fluid and concentration from the CAPPLIB_Decl arrays by side index, then calls
 * PhysPropDirect. PhysPropDirect counts the inputs supplied, reduces them to one pair (TQ, TP or
 * PQ) and sends that pair to a solver. The value -1e35 marks a missing input or an unset result
 * throughout, and PhysPropDirect also writes the shared fields nc and ierr.
 */
using System;

namespace SolroVik {

	public partial class CPhysPropCalculator {

		/// <summary>
		/// Classifies the phase at flT and flP on side 1 by comparing flP with saturation pressures
		/// at flT, using relative tolerance h. For example, with a pure fluid and p = 100: flP =
		/// 100.0005 gives |0.0005/100| = 5e-6 ≤ 1e-5, so ppSaturated; flP = 101 gives
		/// ppSubcooledLiquid; flP = 99 gives ppSuperheatedVapor.
		/// </summary>
		public ppFluidState GetFluidState(float flT, float flP) {
			ppFluidState GetFluidStateRet = ppFluidState.ppNotApplicable;
			//------- ---------------------- --------------- -------------- ------- -----------
			//Name:    GetFluidState
			//Purpose: returns fluid state
			//------- --------- ---- ------------------- --------------- -------------- -------
			float h = (float)1E-05;
			// i and k are cleared below when T or P is the -1e35 marker, detected by its ratio to
			// -1e35 rounding to exactly 1 at six decimals.
			bool i = true;
			bool k = true;
			float p = -(float)1e35;
			float q = -(float)1e35;
			string s = "";
			//
			try {
				//determine if P or T are missing
				if (System.Math.Round(flT / -(float)1e35 - 1F, 6) == 0) {
					i = false;
				}
				if (System.Math.Round(flP / -(float)1e35 - 1F, 6) == 0) {
					k = false;
				}

				// If either input is missing, no phase can be judged.
				if (!(i & k)) {
					GetFluidStateRet = ppFluidState.ppNotApplicable;
					return GetFluidStateRet;
				}

				//determine if mixture outside L/VL dome
				if (GetPhysProp(ppProperty.ppDENSITY_LIQUID, flT, -(float)1E35, 0, 1, ref s) <= 0) {
					// Liquid density was asked for at quality 0 with pressure omitted; a
					// non-positive result ends the test as ppVapor before flP is ever compared.
					GetFluidStateRet = ppFluidState.ppVapor;
					return GetFluidStateRet;
				}

				if (GetPhysProp(ppProperty.ppDENSITY_VAPOR, flT, -(float)1E35, 1, 1, ref s) <= 0) {
					// Same test at quality 1: a non-positive vapor density reports ppLiquid.
					GetFluidStateRet = ppFluidState.ppLiquid;
					return GetFluidStateRet;
				}

				//Retrieve saturation information based on the temperature T
				p = GetPhysProp(ppProperty.ppSATURATION_PRESSURE, flT, -(float)1E35, 0, 1, ref s);
				// p is the saturation pressure at quality 0 and q the one at quality 1; for a
				// fluid with glide p lies above q.
				q = GetPhysProp(ppProperty.ppSATURATION_PRESSURE, flT, -(float)1E35, 1, 1, ref s);

				//determine state for zeotropic mixtures
				if (GetPhysProp(ppProperty.ppGLIDE, flT, q, -(float)1E35, 1, ref s) > 0) {
					// Positive glide: above p(1+h) is subcooled, between q(1-h) and p(1+h) is
					// two-phase, below is superheated. Example p = 200, q = 180: flP = 190 gives
					// ppLiquidVaporMixture, flP = 170 gives ppSuperheatedVapor.
					if (flP > (double)(p * (1 + h))) {
						GetFluidStateRet = ppFluidState.ppSubcooledLiquid;
						return GetFluidStateRet;
					}
					if (flP <= (double)(p * (1 + h)) & flP >= (double)(q * (1 - h))) {
						GetFluidStateRet = ppFluidState.ppLiquidVaporMixture;
						return GetFluidStateRet;
					}
					GetFluidStateRet = ppFluidState.ppSuperheatedVapor;
					return GetFluidStateRet;
				}
				//
				//determine state for a pure fluid
				if (flP > (double)(p * (1 + h))) {
					GetFluidStateRet = ppFluidState.ppSubcooledLiquid;
				} else {
					if (System.Math.Abs((flP - p) / p) <= h) {
						GetFluidStateRet = ppFluidState.ppSaturated;
					} else {
						GetFluidStateRet = ppFluidState.ppSuperheatedVapor;
					}
				}

				return GetFluidStateRet;
			} catch {
				// The catch returns whatever state was assigned before the failure,
				// ppNotApplicable if none.
				CAPPLIB_Decl.CheckForError(CAPPLIB_Decl.psEM, "GetFluidState");
				return GetFluidStateRet;
			}
		}

		/// <summary>
		/// Makes one GetPhysProp call per property with identical inputs; the unit string is
		/// overwritten each time and discarded. The ref arguments are read, not changed here. If an
		/// exception escapes, the object is returned with only the setters reached so far applied.
		/// </summary>
		public CPhysPropResult GetAllPhysProp(ref float sngT, ref float sngP, ref float sngX, ref short iSIDE) {
			string sPhysProp = "";
			CPhysPropResult CPPR = new CPhysPropResult();
			//------- ---------------------- -------------- --------------- -------- ---------------------
			//Name:    GetAllPhysProp
			//Inputs:   sngT, sngP, sngX, iSIDE
			//Purpose: Returns CPhysProp object complete with all
			//         physical properties for the specified
			//         state point.
			//
			//------- --------- ---- ------------------- -------------- --------------- --------
			//
			try {
				CPPR.set_SaturationPressure(System.Convert.ToSingle(GetPhysProp((ppProperty.ppSATURATION_PRESSURE), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_SaturationTemperature(System.Convert.ToSingle(GetPhysProp((ppProperty.ppSATURATION_TEMPERATURE), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_CriticalPressure(System.Convert.ToSingle(GetPhysProp((ppProperty.ppCRITICAL_PRESSURE), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_CriticalTemperature(System.Convert.ToSingle(GetPhysProp((ppProperty.ppCRITICAL_TEMPERATURE), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_FreezingPoint(System.Convert.ToSingle(GetPhysProp((ppProperty.ppFREEZING_POINT), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_Glide(System.Convert.ToSingle(GetPhysProp((ppProperty.ppGLIDE), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_LatentHeat(System.Convert.ToSingle(GetPhysProp((ppProperty.ppLATENT_HEAT), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_MolecularWeight(System.Convert.ToSingle(GetPhysProp((ppProperty.ppMOLECULAR_WEIGHT), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_SurfaceTension(System.Convert.ToSingle(GetPhysProp((ppProperty.ppSURFACE_TENSION), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_DensityLiquid(System.Convert.ToSingle(GetPhysProp((ppProperty.ppDENSITY_LIQUID), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_DensityVapor(System.Convert.ToSingle(GetPhysProp((ppProperty.ppDENSITY_VAPOR), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_EnthalpyLiquid(System.Convert.ToSingle(GetPhysProp((ppProperty.ppENTHALPY_LIQUID), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_EnthalpyVapor(System.Convert.ToSingle(GetPhysProp((ppProperty.ppENTHALPY_VAPOR), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_EntropyLiquid(System.Convert.ToSingle(GetPhysProp((ppProperty.ppENTROPY_LIQUID), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_EntropyVapor(System.Convert.ToSingle(GetPhysProp((ppProperty.ppENTROPY_VAPOR), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_SpecificHeatLiquid(System.Convert.ToSingle(GetPhysProp((ppProperty.ppSPECIFIC_HEAT_LIQUID), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_SpecificHeatVapor(System.Convert.ToSingle(GetPhysProp((ppProperty.ppSPECIFIC_HEAT_VAPOR), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_ThermalConductivityLiquid(System.Convert.ToSingle(GetPhysProp((ppProperty.ppTHERMAL_CONDUCTIVITY_LIQUID), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_ThermalConductivityVapor(System.Convert.ToSingle(GetPhysProp((ppProperty.ppTHERMAL_CONDUCTIVITY_VAPOR), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_ViscosityLiquid(System.Convert.ToSingle(GetPhysProp((ppProperty.ppVISCOSITY_LIQUID), sngT, sngP, sngX, iSIDE, ref sPhysProp)));
				CPPR.set_ViscosityVapor(System.Convert.ToSingle(GetPhysProp((ppProperty.ppVISCOSITY_VAPOR), sngT, sngP, sngX, iSIDE, ref sPhysProp)));

				return CPPR;
			} catch {
				return CPPR;
			}
		}

		/// <summary>
		/// shSIDE indexes CAPPLIB_Decl.pdblConc and pintFluid to choose concentration and fluid.
		/// The double result is narrowed to float. sUnit is cleared first and filled only after a
		/// value is computed, so after an exception it stays empty.
		/// </summary>
		public float GetPhysProp(ppProperty ePhysProp, double dblT, double dblP, double dblX, short shSIDE, ref string sUnit) {
			float fltPhysProp = System.Convert.ToSingle(-1e35);
			int iPhysProp = (int)ePhysProp;
			string psProcName = "GetPhysProp";

			try {
				sUnit = "";

				fltPhysProp = System.Convert.ToSingle(PhysPropDirect(ref dblT, ref dblP, ref dblX, ref CAPPLIB_Decl.pdblConc[shSIDE], ref CAPPLIB_Decl.pintFluid[shSIDE], ref iPhysProp));
				sUnit = CAPPLIB_Decl.GetPhysPropUnit(ePhysProp);

				return fltPhysProp;

			} catch {
				CAPPLIB_Decl.CheckForError(CAPPLIB_Decl.psEM, psProcName);
				return fltPhysProp;
			}
		}

		/// <summary>
		/// Returns -1e35 when nothing is computed, -999996 when the fluid lookup yields that code,
		/// -999999 when no input is valid, and -999998 when quality is the only input. Incoming
		/// temperatures are shifted by adding CtoK before solver calls, and critical temperature is
		/// shifted back.
		/// </summary>
		public double PhysPropDirect(ref double dblTemperature, ref double dblPressure, ref double dblQuality, ref double dblConc, ref int iFluidNo, ref int iPhysQuantity) {
			double functionReturnValue = 0;
			// Returns the value of the specified physical property for the specified inputs

			functionReturnValue = -1e35;
			bool bMix = false;
			bool bPsupplied = false;
			bool bTsupplied = false;
			bool bQsupplied = false;
			bool bValidMixProp = false;
			short nInputCount = 0;
			double dblCalcQuality = -1e+35;
			double dblInput = -1e+35;
			double sngQuality = -1e+35;
			dynamic dblPhysQuantity = -1e+35;
			double dblTemp = -1e+35;
			double dblPres = -1e+35;
			double dblQual = -1e+35;
			string sFluidName = "";
			string sInputKey = "";
			string sPhysPropUnit = psUnit;
			string psProcName = "PhysPropDirect";

			try {
				sFluidName = PPD_GetFluidName(iFluidNo);
				if (sFluidName == Convert.ToString(-999996)) {
					functionReturnValue = -999996;
					return functionReturnValue;
				}

				// A ".MIX" suffix marks a mixture: nc becomes 999 instead of 1, and the suffix is
				// removed before the name reaches the solvers.
				if (sFluidName.EndsWith(".MIX", StringComparison.InvariantCultureIgnoreCase)) {
					bMix = true;
					nc = 999;
					sFluidName = sFluidName.Substring(0, sFluidName.Length - ".MIX".Length);
				} else {
					nc = 1;
				}

				// A temperature counts as supplied when it is at least -CtoK, so the -1e35 marker
				// fails; pressure must be positive and quality within [0, 1].
				if (dblTemperature >= -CtoK)
				{
					bTsupplied = true;
					nInputCount = (short)(nInputCount + 1);
				}

				if (dblPressure > 0) {
					bPsupplied = true;
					nInputCount = (short)(nInputCount + 1);
				}

				//check for NIST quality instructions
				if (dblQuality >= 0 & dblQuality <= 1) {
					bQsupplied = true;
					nInputCount = (short)(nInputCount + 1);
				}


				// Fixed properties are answered before any input check. Molar mass is scaled by
				// 1000 and critical temperature is reduced by CtoK. If the solver result is not
				// numeric, -1e35 is kept.
				switch (iPhysQuantity) {
					case (short)ppProperty.ppMOLECULAR_WEIGHT:
						dblPhysQuantity = MolarMass(sFluidName, "", "", null, null, -1e35);
						if (CAPPUtil.IsNumeric(dblPhysQuantity)) {
							functionReturnValue = dblPhysQuantity * 1000;
						}
						ierr = 0;
						return functionReturnValue;
					case (short)ppProperty.ppCRITICAL_PRESSURE:
						dblPhysQuantity = PressCrit(sFluidName, "crit", sPhysPropUnit, null, null, -1e35);
						if (CAPPUtil.IsNumeric(dblPhysQuantity)) {
							functionReturnValue = dblPhysQuantity;
						}
						ierr = 0;
						return functionReturnValue;
					case (short)ppProperty.ppCRITICAL_TEMPERATURE:
						dblPhysQuantity = TempCrit(sFluidName, "crit", sPhysPropUnit, null, null, -1e35);
						if (CAPPUtil.IsNumeric(dblPhysQuantity)) {
							functionReturnValue = dblPhysQuantity - CtoK;
						}
						ierr = 0;
						return functionReturnValue;
					case (short)ppProperty.ppFREEZING_POINT:
						// dblPhysQuantity still holds its initial -1e35 here, so freezing point
						// always returns -1e35.
						functionReturnValue = dblPhysQuantity;
						ierr = 0;
						return functionReturnValue;
					default:
						break;
				}

				if (nInputCount == 0) {
					functionReturnValue = -999999;
					return functionReturnValue;
				}

				// Secondary fluids get the raw temperature, pressure and concentration and skip
				// the pair logic below.
				if (PPD_SecondaryFluidCheck(iFluidNo) == 1) {
					functionReturnValue = PPD_SecondaryFluidProperty(iFluidNo, dblTemperature, dblPressure, dblConc, iPhysQuantity);
					return functionReturnValue;
				}

				// A single T or P becomes a saturated pair. For a pure fluid quality is forced to
				// 0, and because dblQuality is by ref this is written back. For a mixture quality
				// keeps its passed value, such as -1e35, while still being flagged as supplied.
				if (nInputCount == 1) {
					if (bQsupplied) {
						functionReturnValue = -999998;
						return functionReturnValue;
					} else {
						if (!bMix) {
							dblQuality = 0d;
						}
						bQsupplied = true;
						nInputCount = 2;
					}
				}

				// With all three inputs one is dropped: pressure for saturation pressure,
				// temperature for saturation temperature, otherwise quality. Example: T, P and Q
				// given for ppDENSITY_LIQUID leaves the TP pair.
				if (nInputCount == 3) {

					//allow physprops of mixes to be calculated @ saturation
					if (iPhysQuantity == (short)ppProperty.ppSATURATION_PRESSURE) {
						dblPres = -1e35;
						bPsupplied = false;
						nInputCount = 2;
					} else if (iPhysQuantity == (short)ppProperty.ppSATURATION_TEMPERATURE) {
						dblTemp = -1e35;
						bTsupplied = false;
						nInputCount = 2;
					} else {
						sngQuality = -1e35;
						bQsupplied = false;
						nInputCount = 2;
					}
				}

				if (bTsupplied) {
					dblTemp = dblTemperature + CtoK;
				}

				if (bPsupplied) {
					dblPres = dblPressure;
				}

				if (bQsupplied) {
					//check for NIST quality instructions
					if (Math.Round(dblQuality / -1e35 - 1, 6) != 0) {
						// Quality is rounded to six decimals unless it is the -1e35 marker left by
						// the mixture case above.
						sngQuality = Math.Round(dblQuality, 6);
					} else {
						sngQuality = dblQuality;
					}
				}

				// After the reduction exactly two flags remain set, so only one of these three
				// blocks matches; dblQual holds the second input, which is pressure for TP.
				if (bTsupplied & bQsupplied) {
					sInputKey = "TQ";
					dblInput = dblTemp;
					dblQual = sngQuality;
				}

				if (bTsupplied & bPsupplied) {
					sInputKey = "TP";
					dblInput = dblTemp;
					dblQual = dblPres;
				}

				if (bPsupplied & bQsupplied) {
					bValidMixProp = true;
					sInputKey = "PQ";
					dblInput = dblPres;
					dblQual = sngQuality;
				}


				// PQ asking for saturation pressure returns the given pressure. Pure PQ solves for
				// temperature and continues as TQ. Mixture PQ goes to PPD_Mixture_PQ, and TQ goes
				// straight to PPD_TQ.
				if (bQsupplied) {
					if (bValidMixProp) {
						if (iPhysQuantity == (short)ppProperty.ppSATURATION_PRESSURE) {
							functionReturnValue = dblInput;
							return functionReturnValue;
						}

						if (bMix == false) {
							dblTemp = Temperature(sFluidName, "PQ", sPhysPropUnit, dblInput, dblQual, -1e35);
							bValidMixProp = false;
							dblInput = dblTemp;

							sInputKey = "TQ";
							functionReturnValue = System.Convert.ToSingle(PPD_TQ(iPhysQuantity, sFluidName, sInputKey, sPhysPropUnit, dblInput, dblQual));
						} else {
							functionReturnValue = System.Convert.ToSingle(PPD_Mixture_PQ(iPhysQuantity, sFluidName, sInputKey, sPhysPropUnit, dblInput, dblQual));
						}
					} else {
						functionReturnValue = System.Convert.ToSingle(PPD_TQ(iPhysQuantity, sFluidName, sInputKey, sPhysPropUnit, dblInput, dblQual));
					}

				} else {
					// TP path: quality is computed from temperature and pressure, and a
					// non-numeric result is replaced by -1e35.
					dblPhysQuantity = Quality((sFluidName), (sInputKey), (sPhysPropUnit), (dblInput), (dblQual), (-1e35));
					if (!CAPPUtil.IsNumeric(dblPhysQuantity)) {
						dblPhysQuantity = -1e35;
					}

					dblCalcQuality = dblPhysQuantity;

					if (iPhysQuantity == (short)ppProperty.ppQUALITY) {
						functionReturnValue = dblCalcQuality;
						return functionReturnValue;
					}

					if (!bMix) {
						functionReturnValue = System.Convert.ToSingle(PPD_TP(dblCalcQuality, iPhysQuantity, sFluidName, sInputKey, sPhysPropUnit, dblInput, dblQual));
					} else {
						// A mixture whose computed quality lies in [0, 1] is treated as two-phase.
						// Saturation pressure returns the supplied pressure held in dblQual, and
						// other properties use TQ with the computed quality.
						if (dblCalcQuality >= 0 & dblCalcQuality <= 1) {
							if (iPhysQuantity == (short)ppProperty.ppSATURATION_PRESSURE) {
								functionReturnValue = dblQual;
								return functionReturnValue;
							} else {
								functionReturnValue = System.Convert.ToSingle(PPD_TQ(iPhysQuantity, sFluidName, "TQ", sPhysPropUnit, dblInput, dblCalcQuality));
							}
						} else {
							functionReturnValue = PPD_TP(dblCalcQuality, iPhysQuantity, sFluidName, sInputKey, sPhysPropUnit, dblInput, dblQual);
						}
					}
				}

				return functionReturnValue;
			} catch {
				// The catch returns the value held when the exception occurred, -1e35 if nothing
				// was assigned.
				CAPPLIB_Decl.CheckForError(CAPPLIB_Decl.psEM, psProcName);
				return functionReturnValue;
			}

		}
	}
}
