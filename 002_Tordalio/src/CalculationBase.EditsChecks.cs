using System;
using System.Collections.Generic;
using System.IO;

using Tordalio.Accessories;

namespace Tordalio
{
	/// <summary>
	/// Base class Calculation
	/// contains all generic data and functions needed for calculation
	/// </summary>
	/// <remarks></remarks>
	public partial class CalculationBase : IDisposable
	{

		//zentrale InputVeriable fĂĽr die Temparatur im Veflssiger
		public virtual EditResult GetTempAmbientEdit(bool reset = true)
		{
			return new EditResult();
		}

		//zentrale InputVeriable fĂĽr den Kondensierungsdruck
		public virtual EditResult GetCondPressEdit(bool reset = true)
		{
			return new EditResult();
		}

		//zentral InputVeriable for condensing temperature
		public virtual EditResult GetCondTempCapEdit(bool reset = true)
		{

			EditResult result = new EditResult();



			//degree C
			if (Input.CondTempCapMode == enCondTempCapMode.CondTemp)
			{
				//range of allowed values
				result.Min = -200;
				result.Max = 200;

				//check current db/default value (is it in the allowed range)
				GetEdit_CheckMinMax(result, ref reset, Input.TempCond);

				//load default values or leave db value
				if (reset)
				{
					GetEdit_Fill(result, 40, 105);
				}
				else
				{
					result.Value = Input.TempCond;
				}

				//only formated value
				result.Text = Dbl2Str(result.Value);

				//get user unit 
				result.Unit = Units(enUnits.T);
			}


			//kW
			if (Input.CondTempCapMode == enCondTempCapMode.CondCap)
			{
				//range of allowed values
				result.Min = 0;
				result.Max = 1000;

				//check current db/default value (is it in the allowed range)
				GetEdit_CheckMinMax(result, ref reset, Input.TempCond);

				//load default values or leave db value
				if (reset)
				{
					GetEdit_Fill(result, 100, 100);
				}
				else
				{
					result.Value = Input.TempCond;
				}

				//only formated value
				result.Text = Dbl2Str(result.Value);

				//get user unit 
				result.Unit = Units(enUnits.Q);
			}

			// The shown value is always written back to Input, so a loaded default becomes the
			// stored value.
			Input.TempCond = result.Value;


			return result;
		}


		//zentral InputVeriable for water outlet temperature or volume flow
		public virtual EditResult GetWaterOutTempVolEdit(bool reset = true)
		{

			EditResult result = new EditResult();
			result.Enabled = true;

			//degree C
			if (Input.WaterOutTempVolMode == enWaterOutTempVolMode.WaterOutTemp)
			{
				//range of allowed values
				result.Min = -200;
				result.Max = 200;

				//Spessial case for MiNi-Picking (Disabled)
				if (Input.Flags_PreselCapa == false)
				{

					//check current db/default value (is it in the allowed range)
					GetEdit_CheckMinMax(result, ref reset, Input.WaterOutTempVol);

					//load default values or leave db value
					if (reset)
					{
						GetEdit_Fill(result, 31, 90);
					}
					else
					{
						result.Value = Input.WaterOutTempVol;
					}

				}
				else
				{

					// In preselection the field is disabled and always shows the default, ignoring
					// the stored value.
					result.Enabled = false; //36360
					GetEdit_Fill(result, 31, 90);

				}

				//only formated value
				result.Text = Dbl2Str(result.Value);

				//get user unit 
				result.Unit = Units(enUnits.T);
			}


			//Volume flow
			if (Input.WaterOutTempVolMode == enWaterOutTempVolMode.VolumeFlow)
			{
				//range of allowed values
				result.Min = 0;
				// The volume flow limit depends on the unit system: 35315 in IP units, 1000
				// otherwise.
				result.Max = Input.Flags_IPUnits ? 35315 : 1000;

				//check current db/default value (is it in the allowed range)
				GetEdit_CheckMinMax(result, ref reset, Input.WaterOutTempVol);

				//Spessial case for MiNi-Picking
				if (reset)
				{

					// condensing temp from prog process
					if (Input.WaterOutTempVol2 > 0)
					{

						result.Value = Input.WaterOutTempVol2;

					}
					else
					{

						GetEdit_Fill(result, 10, 350);

					}

				}
				else
				{

					result.Value = Input.WaterOutTempVol;

				}

				//only formated value
				result.Text = Dbl2Str(result.Value);

				//get user unit 
				result.Unit = Units(enUnits.V2);
			}


			Input.WaterOutTempVol = result.Value;
			return result;
		}




		//zentral InputVeriable for Glycol Concentration
		public virtual EditResult GetConcentrationEdit(bool reset = true)
		{
			return new EditResult();
		}

		//zentral InputVeriable for Evaporator capacity
		public virtual EditResult GetEvaporatorCapacityEdit(bool reset = true)
		{
			return new EditResult();
		}

		//zentral InputVeriable for Shell and Tube side pressure Drop
		public virtual EditResult GetShellSide2Edit(bool reset = true)
		{
			return new EditResult();
		}


		//zentral InputVeriable for Shell and Tube side pressure Drop
		public virtual EditResult GetShellSide3Edit(bool reset = true)
		{
			return new EditResult();
		}

		//zentral InputVeriable for max pressure drop
		public virtual EditResult GetMaxPreassureDrop(bool reset = true)
		{
			return new EditResult();
		}


		//zentral InputVeriable for Liquide open / subc temp ==============================================

		/// <summary>
		/// Gets or sets the refrigerant parameter userinput read/write default input
		/// </summary>
		public virtual EditResult GetRefrigerantParameter(bool reset = true)
		{
			return new EditResult();
		}

		/// <summary>
		/// Gets or sets the subcooling userinput read/write default input
		/// </summary>
		public virtual EditResult GetSubcooling(bool reset = true)
		{
			return new EditResult();
		}

		/// <summary>
		/// evap temp using dew temp
		/// </summary>
		/// <param name="reset"></param>
		/// <returns></returns>
		public virtual EditResult GetEvapTempDew(bool reset = true)
		{
			return new EditResult();
		}

		/// <summary>
		/// evap temp using start temp
		/// </summary>
		/// <param name="reset"></param>
		/// <returns></returns>
		public virtual EditResult GetEvapTempStart(bool reset = true)
		{
			return new EditResult();
		}

		/// <summary>
		/// evap temp using mean temp
		/// </summary>
		/// <param name="reset"></param>
		/// <returns></returns>
		public virtual EditResult GetEvapTempMean(bool reset = true)
		{
			return new EditResult();
		}

		/// <summary>
		/// Gets or sets the superheating userinput read/write default input
		/// </summary>
		public virtual EditResult GetSuperheating(bool reset = true)
		{
			return new EditResult();
		}

		public virtual EditResult GetMaxHEXPressureDrop(bool reset = true)
		{
			return new EditResult();
		}

		public virtual EditResult GetOilViscosity(bool reset = true)
		{
			return new EditResult();
		}

		public virtual EditResult GetFoulingFactor(bool reset = true)
		{
			return new EditResult();
		}

		public virtual EditResult GetTeDewRange(bool reset = true)
		{
			return new EditResult();
		}

		public virtual EditResult GetShellRange(bool reset = true)
		{
			return new EditResult();
		}

		/// <summary>
		/// Gets or sets the temperature difference between condensing temp and inlet temp medium to be cooled userinput read/write default input
		/// </summary>
		public virtual EditResult GetTempDiffCondEdit(bool reset = true)
		{
			EditResult result = new EditResult();

			//range of allowed values
			result.Min = 0;
			result.Max = 100;

			//check current db/default value (is it in the allowed range)
			GetEdit_CheckMinMax(result, ref reset, Input.TempDiffCond);

			//load default values or leave db value
			if (reset)
			{
				// Heat pump usage gets a larger default temperature difference (10 SI / 15 IP)
				// than other usages (5 / 10).
				if (Input.UsageType == enUsageType.ChillerWC)
				{
					GetEdit_Fill(result, 10, 15);
				}
				else
				{
					GetEdit_Fill(result, 5, 10);
				}
			}
			else
			{
				result.Value = Input.TempDiffCond;
			}

			//only formated value
			result.Text = Dbl2Str(result.Value);

			//get user unit 
			result.Unit = Units(enUnits.dT);

			Input.TempDiffCond = result.Value;

			return result;
		}

		/// <summary>
		/// Gets or sets the temperature difference between evap temp and part liquide line userinput read/write default input
		/// </summary>
		public virtual EditResult GetTempDiffSubcEdit(bool reset = true)
		{
			EditResult result = new EditResult();


			//temperature difference is only valid for some calculation methodes like DT Subc x K or 
			result.Min = 0;
			result.Max = 100;
			// Starts as an empty disabled field; only the X K above dew temperature method enables
			// it, and only then is TempDiffSubc written back.
			result.Enabled = false;
			result.Value = 0;
			result.Text = "   ";
			result.Unit = "";

			if (Input.SubcMethod == enSubcMethod.ECO)
			{
				result.Enabled = true;
				result.Unit = Units(enUnits.dT);

				//range of allowed values
				result.Min = 0;
				result.Max = 100;

				//check current db/default value (is it in the allowed range)
				GetEdit_CheckMinMax(result, ref reset, Input.TempDiffSubc);

				//load default values or leave db value
				if (reset)
				{
					GetEdit_Fill(result, 2, 2);
				}
				else
				{
					result.Value = Input.TempDiffSubc;
				}

				//only formated value
				result.Text = Dbl2Str(result.Value);

				//get user unit 
				result.Unit = Units(enUnits.dT);

				Input.TempDiffSubc = result.Value;
			}
			return result;
		}

		/// <summary>
		/// Default suction value: abs selects an absolute temperature (suction temperature mode),
		/// otherwise a superheat in K; si selects the SI figure over the IP one. Module 1800/1900
		/// in EER mode uses 15/60 and 5/10; module 1100 with NH3 and other refrigerants 10/20; CO2
		/// 5/10.
		/// </summary>
		public virtual double GetTempSuctionEdit_Value(bool abs, bool si)
		{
			if (abs)
			{
				if ((Input.ModulID == enModulID.CS || Input.ModulID == enModulID.ESC) && Input.ModeEER)
				{
					return si ? 15 : 60;
				}
				return si ? 20 : 65;
			}
			if ((Input.ModulID == enModulID.CS || Input.ModulID == enModulID.ESC) && Input.ModeEER)
			{
				return si ? 5 : 10;
			}
			if (InheritedModule == enModulID.VELVORA && Input.Refrigerant == enRef.R717)
			{
				return si ? 10 : 20;
			}
			if (Input.Refrigerant == enRef.R744)
			{
				return si ? 5 : 10;
			}
			return si ? 10 : 20;
		}

		/// <summary>
		/// Hook so derived classes can force or block loading defaults; the base class passes reset
		/// through.
		/// </summary>
		public virtual bool GetTempSuctionEdit_Reset(bool reset) => reset;

		/// <summary>
		/// Gets or sets the temperature suction userinput read/write default input
		/// </summary>
		public virtual EditResult GetTempSuctionEdit(bool reset = true)
		{
			EditResult result = new EditResult();
			var tempSuction = Input.TempSuction;

			if (InheritedModule == enModulID.CO2)
			{
				// Module 4CC keeps one suction value per CO2 step; the current step co2step picks
				// the array slot read here and written back at the end.
				tempSuction = Input.TempSuctionArray[(int)co2step];
			}

			//degree Sh
			if (Input.SucTempMode == enSucTempMode.SuctionSuperheat)
			{
				//range of allowed values
				result.Min = 0;
				result.Max = 100;

				//check current db/default value (is it in the allowed range)
				GetEdit_CheckMinMax(result, ref reset, tempSuction);

				//load default values or leave db value
				if (GetTempSuctionEdit_Reset(reset))
				{
					GetEdit_Fill(result, GetTempSuctionEdit_Value(false, true), GetTempSuctionEdit_Value(false, false));

					// The filled default is kept in tempSuction so the store at the end writes the
					// default, not the old value.
					tempSuction = result.Value;
				}
				else
				{
					result.Value = tempSuction;
				}

				//only formated value
				result.Text = Dbl2Str(result.Value);

				//get user unit 
				result.Unit = Units(enUnits.dT);
			}

			//degree C
			if (Input.SucTempMode == enSucTempMode.SuctionTemp)
			{
				//range of allowed values
				result.Min = -200;
				result.Max = 200;

				//check current db/default value (is it in the allowed range)
				GetEdit_CheckMinMax(result, ref reset, tempSuction);

				//load default values or leave db value
				if (GetTempSuctionEdit_Reset(reset))
				{
					GetEdit_Fill(result, GetTempSuctionEdit_Value(true, true), GetTempSuctionEdit_Value(true, false));

					tempSuction = result.Value;
				}
				else
				{
					result.Value = tempSuction;
				}

				//only formated value
				result.Text = Dbl2Str(result.Value);

				//get user unit 
				result.Unit = Units(enUnits.T);
			}

			if (InheritedModule == enModulID.CO2)
			{

				// The array is read, changed and assigned back in full, so the Input setter runs
				// and stores the change.
				double[] ts = Input.TempSuctionArray;
				ts[(int)co2step] = tempSuction;
				Input.TempSuctionArray = ts;
			}
			else
			{
				Input.TempSuction = result.Value;
			}

			return result;
		}

		//zentral InputVeriable for Tdisc
		public virtual EditResult GetDischargeGasTempEdit(bool reset = true)
		{
			EditResult result = new EditResult();

			//check current db/default value (is it in the allowed range)
			GetEdit_CheckMinMax(result, ref reset, Input.DischargeGasTemp);

			//load default values or leave db value
			if (reset)
			{
				GetEdit_Fill(result, 90, 194);
			}
			else
			{
				result.Value = Input.DischargeGasTemp;
			}

			//only formated value
			result.Text = Dbl2Str(result.Value);

			//get user unit 
			result.Unit = Units(enUnits.T);

			Input.DischargeGasTemp = result.Value;

			return result;
		}


		//zentral InputVeriable for LiquidTemp
		public virtual EditResult GetTempLiquidEdit(bool reset = true)
		{

			EditResult result = new EditResult();

			//in OP application the parameter is not enabled for WCC/TL-Hex modules..
			if (Input.OpMode == enOpMode.HSCS_ECO && Input.ModeEER == false && Options.UserGroup != enUserGroup.OEM && Options.UserGroup != enUserGroup.BIM)
			{
				if (Input.ModulID == enModulID.CS || Input.ModulID == enModulID.HS || Input.ModulID == enModulID.OS)
				{
					//cond temp is not in use
					result.Enabled = false;
					Input.TempLiquid = 0;
				}
			}


			//K
			if (Input.LiqTempMode == enLiqTempMode.LiquidSubcooling)
			{


				//0..100
				result.Min = 0;
				result.Max = 100;

				// The generic heat pump module is always enabled with a smaller Max (30 IP, 20
				// SI), even when disabled by the step above.
				if (Input.ModulID == enModulID.Mod_GenericHP)
				{
					result.Max = Options.IpUnits ? 30 : 20;
					result.Enabled = true;
				}

				//check current db/default value (is it in the allowed range)
				GetEdit_CheckMinMax(result, ref reset, Input.TempLiquid);

				//load default values or leave db value
				if (reset)
				{
					GetEdit_Fill(result, GetTempLiquidEdit_relSI(), GetTempLiquidEdit_relIP());
				}
				else
				{


					//keep user input...
					if (Input.ModulID == enModulID.Mod_GenericHP)
					{

						result.Value = Input.TempLiquid;

					}
					else
					{

						// A disabled field shows 0 instead of the stored value.
						result.Value = result.Enabled ? Input.TempLiquid : 0;

					}

				}

				//only formated value
				result.Text = Dbl2Str(result.Value);

				//get user unit 
				result.Unit = Units(enUnits.dT);
			}


			//degree C
			if (Input.LiqTempMode == enLiqTempMode.LiquidTemp)
			{

				//range of allowed values
				result.Min = -200;
				result.Max = 200;

				//check current db/default value (is it in the allowed range)
				GetEdit_CheckMinMax(result, ref reset, Input.TempLiquid);

				//load default values or leave db value
				if (reset)
				{
					// In condensing temperature mode the default is derived from the condensing
					// temperature, e.g. TempCond 40 and a relative value of 5 give 35.
					if (Options.UnitSystem == enUnitSystem.SI)
					{
						result.Value = Input.TempCond - GetTempLiquidEdit_relSI();
					}
					else
					{
						result.Value = Input.TempCond - GetTempLiquidEdit_relIP();
					}

				}
				else
				{
					result.Value = Input.TempLiquid;
				}

				//only formated value
				result.Text = Dbl2Str(result.Value);

				//get user unit 
				result.Unit = Units(enUnits.T);
			}


			//degree C
			if (Input.LiqTempMode == enLiqTempMode.VELVORA_GasCoolOutl)
			{

				//range of allowed values
				result.Min = -200;
				result.Max = 200;

				//check current db/default value (is it in the allowed range)
				GetEdit_CheckMinMax(result, ref reset, Input.TempLiquid);

				//load default values or leave db value
				if (reset)
				{
					GetEdit_Fill(result, 25, 75);
				}
				else
				{
					result.Value = Input.TempLiquid;
				}

				//only formated value
				result.Text = Dbl2Str(result.Value);

				//get user unit 
				result.Unit = Units(enUnits.T);
			}

			Input.TempLiquid = result.Value;

			return result;
		}

		public virtual bool CheckTempLiquWCC(out string errtxt)
		{

			errtxt = "";

			if (Input.ModulID == enModulID.CS)
			{
				// Only module 1800 is checked; dift is the liquid subcooling in K. In condensing
				// temperature mode it is the condensing temperature minus TempLiquid, taken from
				// the first operating point in PAR mode, e.g. 40 - 37 = 3 K, inside 1..5.
				double dift = Input.TempLiquid;

				if (Input.LiqTempMode == enLiqTempMode.LiquidTemp)
				{
					dift = (Input.ModePAR ? Input.SelPerOpPoints[0].TempCA : Input.TempCond) - Input.TempLiquid;
				}

				//limits
				const double mintl = 1;
				const double maxtl = 5;

				// errtxt always holds the allowed range text, including when the check passes.
				errtxt = "" + mintl.ToString("0") + " .. " + maxtl.ToString("0") + "K";

				if (dift >= mintl && dift <= maxtl)
				{
					return true; //OK
				}
				else
				{
					return false; //out of limit
				}
			}
			else
			{
				return true;
			}

		}

		public virtual double GetTempLiquidSubcEdit_relSI()
		{
			return 0;
		}

		public virtual double GetTempLiquidSubcEdit_relIP()
		{
			return 0;
		}

		//zentral InputVeriable for TempLiquidSubc
		public virtual EditResult GetTempLiquidSubcEdit(bool reset = true)
		{


			EditResult result = new EditResult();


			//K
			if (Input.LiqTempSubcMode == enLiqTempSubcMode.LiquidSubcSC)
			{


				//0..100
				result.Min = 0;
				result.Max = 100;

				//check current db/default value (is it in the allowed range)
				GetEdit_CheckMinMax(result, ref reset, Input.TempLiquidSubc);

				//load default values or leave db value
				if (reset)
				{
					GetEdit_Fill(result, GetTempLiquidSubcEdit_relSI(), GetTempLiquidSubcEdit_relIP());
				}
				else
				{
					result.Value = Input.TempLiquidSubc;

				}

				//only formated value
				result.Text = Dbl2Str(result.Value);

				//get user unit 
				result.Unit = Units(enUnits.dT);
			}


			//degree C
			if (Input.LiqTempSubcMode == enLiqTempSubcMode.LiquidTempSC)
			{

				//range of allowed values
				result.Min = -200;
				result.Max = 200;

				//check current db/default value (is it in the allowed range)
				GetEdit_CheckMinMax(result, ref reset, Input.TempLiquidSubc);

				//load default values or leave db value
				if (reset)
				{
					if (Options.UnitSystem == enUnitSystem.SI)
					{
						result.Value = Input.TempCond - GetTempLiquidSubcEdit_relSI();
					}
					else
					{
						result.Value = Input.TempCond - GetTempLiquidSubcEdit_relIP();
					}
				}
				else
				{
					result.Value = Input.TempLiquidSubc;
				}

				//only formated value
				result.Text = Dbl2Str(result.Value);

				//get user unit 
				result.Unit = Units(enUnits.T);
			}


			//inlet temp vessel
			if (Input.LiqTempSubcMode == enLiqTempSubcMode.HSCS_Auto)
			{
				result.Min = 0;
				result.Max = 100;
				result.Enabled = false;
				result.Value = 0;
				result.Text = "   ";
				result.Unit = "";
			}


			//K
			if (Input.LiqTempSubcMode == enLiqTempSubcMode.HSCS_DeltaTEco)
			{

				//0..100
				result.Min = 0;
				result.Max = 100;

				//check current db/default value (is it in the allowed range)
				GetEdit_CheckMinMax(result, ref reset, Input.TempLiquidSubc);

				//load default values or leave db value
				if (reset)
				{
					GetEdit_Fill(result, 5, 9);
				}
				else
				{
					result.Value = Input.TempLiquidSubc;
				}

				//only formated value
				result.Text = Dbl2Str(result.Value);

				//get user unit 
				result.Unit = Units(enUnits.dT);
			}

			Input.TempLiquidSubc = result.Value;

			return result;
		}



		//zentral InputVeriable for Fouling
		public virtual EditResult GetFoulingEdit(bool reset = true)
		{
			EditResult result = new EditResult();

			//range of allowed values
			result.Min = 0;
			result.Max = 100;

			//check current db/default value (is it in the allowed range)
			GetEdit_CheckMinMax(result, ref reset, Input.Fouling);

			//load default values or leave db value
			if (reset)
			{
				GetEdit_Fill(result, 0.00004, 0.00004);
			}
			else
			{
				result.Value = Input.Fouling;
			}

			//only formated value#34017
			result.Text = result.Value.ToString("0.######");

			//get user unit 
			result.Unit = Units(enUnits.Rw);

			Input.Fouling = result.Value;

			return result;
		}

		//zentral InputVeriable for TempSucDH
		public virtual EditResult GetUsefulSuperheatEdit(bool reset = true)
		{
			EditResult result = new EditResult();

			if (Input.Flags_UsefulSuperheat)
			{
				//range of allowed values
				result.Min = 0;
				result.Max = 100;

				//check current db/default value (is it in the allowed range)
				GetEdit_CheckMinMax(result, ref reset, Input.TempUsefSuperh);

				//load default values or leave db value
				if (reset)
				{
					// In suction temperature mode the useful superheat default is the suction
					// temperature minus Temp0; in superheat mode the suction value is already a
					// difference. The TWIwidth method caps it at 7 K.
					if (Input.SucTempMode == enSucTempMode.SuctionTemp)
					{
						Input.TempUsefSuperh = Input.TempSuction - Input.Temp0;
					}
					else
					{
						Input.TempUsefSuperh = Input.TempSuction;
					}

					if ((Input.SubcMethod == enSubcMethod.innerHtEx) && (Input.TempUsefSuperh > 7))
					{
						Input.TempUsefSuperh = 7;
					}
				}

				result.Value = Input.TempUsefSuperh;

				//only formated value
				result.Text = Dbl2Str(result.Value, -1, false);

				//get user unit 
				result.Unit = Units(enUnits.dT);
			}
			else
			{
				// When useful superheat is off the field shows "100 %" but stores 0.
				result.Min = 0;
				result.Max = 100;
				result.Value = 0;
				result.Text = "100";
				result.Unit = "%";
				result.Enabled = false;
			}

			Input.TempUsefSuperh = result.Value;

			return result;
		}


		//Get User Input for compressor speed

		public virtual EditResult GetComprRpmEdit(bool reset = true)
		{
			return new EditResult();
		}
		//Get TempSuction edit box for CO2 only

		public virtual EditResult GetCO2SideloadCapacityEdit(bool reset = true)
		{
			return new EditResult();
		}

		public virtual EditResult GetCO2SideloadUsefulOverheatEdit(bool reset = true)
		{
			return new EditResult();
		}

		public virtual EditResult GetCO2IwtTkStufeEdit(bool reset = true)
		{
			return new EditResult();
		}

		/// <summary>
		/// leertext
		/// </summary>
		/// <param name="step"></param>
		/// <param name="uncoditional"></param>
		/// <returns></returns>
		/// <remarks>global function per data base controlled geht dieses erstsmal nicht weil es die HTML Eintraege nicht kennt</remarks>
		public virtual string GetCO2StepName(enCO2Step step, bool uncoditional = false)
		{
			string result = "";
			switch (step)
			{
				case enCO2Step.LT:
					// With the ejector system design steps 0 to 2 return an empty name unless
					// uncoditional is set; step 3 needs the ejector flag.
					if (uncoditional || Input.Co2EnabledStage.HasFlag(enCo2StageEnable.LT) && !Input.SystemDesign.HasFlag(enSystemDesign.CO2GustavLorentzen))
					{
						result = DataBase.Token("FCO2_TKStufe", Options.Lang);
					}
					break;
				case enCO2Step.MT:
					if (uncoditional || Input.Co2EnabledStage.HasFlag(enCo2StageEnable.MT) && !Input.SystemDesign.HasFlag(enSystemDesign.CO2GustavLorentzen))
					{
						result = DataBase.Token("FCO2_NKStufe", Options.Lang);
					}
					break;
				case enCO2Step.PA:
					if (uncoditional || Input.Co2EnabledStage.HasFlag(enCo2StageEnable.PA) && !Input.SystemDesign.HasFlag(enSystemDesign.CO2GustavLorentzen))
					{
						result = DataBase.Token("FCO2_ParalleStufe", Options.Lang);
					}
					break;
				case enCO2Step.EJ:
					if (uncoditional || Input.CO2EjectorEnabled)
					{
						result = DataBase.Token("FCO2_EjectorStage", Options.Lang);
					}
					break;
			}
			return result;
		}

		protected virtual double GetMaxDischargeGasTempEdit_DefSI() => 80;

		protected virtual double GetMaxDischargeGasTempEdit_DefIP() => 175;

		//zentral InputVeriable for TempMaxDischrg
		public virtual EditResult GetMaxDischargeGasTempEdit(bool reset = true)
		{
			EditResult result = new EditResult();

			//range of allowed values
			result.Min = 0;
			result.Max = 300;

			// Without extra cooling the field shows "Auto" and stores the default for the unit
			// system.
			if (Input.CoolingMethod != enAdditionalCooling.DefaultCooling)
			{
				result.Enabled = true;

				//check current db/default value (is it in the allowed range)
				GetEdit_CheckMinMax(result, ref reset, Input.TempMaxDischrg);

				//load default values or leave db value
				if (reset)
				{
					GetEdit_Fill(result, GetMaxDischargeGasTempEdit_DefSI(), GetMaxDischargeGasTempEdit_DefIP());
				}
				else
				{
					result.Value = Input.TempMaxDischrg;
				}

				//only formated value
				result.Text = Dbl2Str(result.Value);

				//get user unit 
				result.Unit = Units(enUnits.T);
			}
			else
			{
				result.Text = "Auto";
				result.Enabled = false;
				result.Unit = "";
				if (Options.UnitSystem == enUnitSystem.SI)
				{
					result.Value = GetMaxDischargeGasTempEdit_DefSI();
				}
				else
				{
					result.Value = GetMaxDischargeGasTempEdit_DefIP();
				}

			}

			Input.TempMaxDischrg = result.Value;

			return result;
		}

		//zentral InputVeriable for TempWaterIn
		public virtual EditResult GetWaterInTempEdit(bool reset = true)
		{
			EditResult result = new EditResult();

			//range of allowed values
			result.Min = -100;
			result.Max = 200;

			//check current db/default value (is it in the allowed range)
			GetEdit_CheckMinMax(result, ref reset, Input.WaterInTemp);

			//load default values or leave db value
			if (reset)
			{
				GetEdit_Fill(result, 25, 80);
			}
			else
			{
				result.Value = Input.WaterInTemp;
			}

			//only formated value
			result.Text = Dbl2Str(result.Value);

			//get user unit 
			result.Unit = Units(enUnits.T);

			Input.WaterInTemp = result.Value;

			return result;
		}

		public virtual GetGenericListResult<enSystemDesign> GetCO2SystemDesignList(bool reset = false)
		{
			return new GetGenericListResult<enSystemDesign>();
		}

		protected virtual void GetCO2SystemDesignList_Fill(GetGenericListResult<enSystemDesign> result, enSystemDesign sysdesign, ref int curridx)
		{
		}


		//get Input
		public virtual CheckResult GetEconomizerCheck(bool reset = true)
		{
			return new CheckResult { Visible = true, Enabled = true, Value = Input.OpMode == enOpMode.HSCS_ECO };
		}

		//get Expanded Limits flag - Input Check Box
		public virtual CheckResult GetExpandedLimitsCheck(bool reset = true)
		{
			return new CheckResult { Visible = false, Enabled = false, Value = false };
		}

		//get include old compressor types flag - Input Check Box
		public virtual CheckResult GetInclOldCheck(bool reset = true)
		{

			CheckResult result = new CheckResult();
			result.Visible = false;
			result.Enabled = false;
			result.Value = false;

			//only when preselection...
			result.Visible = Input.ModePAR == false;

			if (result.Visible)
			{
				//MiNi-Picking - Cannot use this limit?
				result.Enabled = Input.Flags_PreselCapa == false; //36360
			}



			if (result.Visible && result.Enabled)
			{
				result.Value = Input.InclOldTypes;
			}

			Input.InclOldTypes = result.Value;

			return result;
		}

		//get Liquid Sub-Cooler
		public virtual CheckResult GetLiquidSubCoolerCheck(bool reset = true)
		{

			CheckResult result = new CheckResult();

			result.Visible = true;


			result.Enabled = true;




			if (reset)
			{
				result.Value = true;
			}
			else
			{
				result.Value = Input.Flags_Subcooler;
			}

			Input.Flags_Subcooler = result.Value; //36385

			return result;
		}

		public virtual EditResult GetPowerControlVaripack()
		{
			return new EditResult { Enabled = true };
		}

		public virtual EditResult GetFreqSlider()
		{

			EditResult result = new EditResult();

			// Series S4_10 and S4_12 are set in percent, all others in Hz; the Max and default
			// values below follow the same split (100 % against 87 or 80 Hz).
			result.Unit = Input.Series == enSeries.S4_10 || Input.Series == enSeries.S4_12 ? "%" : "Hz";
			// In preselection or pressure-and-delta-p mode the slider is only shown as "Auto"; the
			// value is a fixed default and Input.FCMotorFrequence is neither read nor written.
			if (Input.Flags_PreselCapa || Input.CalcMethod == enCalcMethod.CalcMethod_PressureAndDeltaP)
			{

				//36767
				result.Enabled = false;

				result.Min = 25;

				if (InheritedModule == enModulID.HS || InheritedModule == enModulID.ESC)
				{

					result.Max = 87;
					result.Value = 70;

				}
				else
				{

					result.Max = Input.Series == enSeries.S4_10 || Input.Series == enSeries.S4_12 ? 100 : 87;

					result.Value = Input.Series == enSeries.S4_10 || Input.Series == enSeries.S4_12 ? 100 : 80;

				}

				result.Text = "Auto";
				result.Unit = "";

			}
			else
			{

				// When no compressor type is chosen yet, the frequency limits come from a fixed
				// fallback type so the slider still gets a range.
				string comprStr = !string.IsNullOrEmpty(Input.ComprType) ? Input.ComprType : "4FC-5.F1";
				(double minFrequency, double maxFrequency) = GetMinAndMaxFrequencyForCompressor(comprStr);

				result.Min = minFrequency;
				result.Max = maxFrequency;
				result.Enabled = true;

				if (Input.FCMotorFrequence == 0)
				{

					if (Input.ModulID == enModulID.VELVORA && Input.PowerCtrlType == enPowCtrlType.FIInternal)
					{

						result.Value = 70;

					}
					else if (Input.Series == enSeries.S4_10 || Input.Series == enSeries.S4_12) //hermetic and semihermetic //36959
					{

						result.Value = 100;

					}
					else
					{

						result.Value = 80;

					}

				}
				else if (Input.FCMotorFrequence < result.Min)
				{

					result.Value = (double)result.Min;

				}
				else if (Input.FCMotorFrequence > result.Max)
				{

					result.Value = (double)result.Max;

				}
				else
				{

					result.Value = Input.FCMotorFrequence;

				}

				// Second clamp keeps the value in range even when the defaults above (70, 100 or
				// 80) fall outside the limits of the chosen compressor.
				if (result.Value < result.Min)
				{

					result.Value = result.Min;

				}
				else if (result.Value > result.Max)
				{

					result.Value = result.Max;

				}

				// Format "#" drops decimals, and a value of 0 gives an empty text.
				result.Text = result.Value.ToString("#");


			}
			return result;
		}

		public virtual EditResult GetCRSteplessSlider()
		{

			EditResult result = new EditResult();

			ComprDataResult compr = null;

			//Wenn es kein Compressor gibt 
			if ((Input.PowerCtrlType == enPowCtrlType.CRSteps) == false || Input.Flags_PreselCapa)
			{
				result.Enabled = false;
			}
			else
			{
				result.Enabled = false;
				if (!string.IsNullOrEmpty(Input.ComprType))
				{
					compr = GetComprData(Input.ComprType);

					if (compr.CRCount > 1 || compr.CRSteplessMin < 100)
					{
						result.Enabled = true;
					}
				}
			}

			// The slider stays disabled unless capacity control is selected, preselection is off,
			// a compressor type is set and that compressor has more than one step or a stepless
			// minimum under 100.
			if (result.Enabled == false || compr == null)
			{
				result.Min = 10;
				result.Max = 100;
				result.Value = 100;
				result.Text = "Auto";
				result.Unit = "";
			}
			else
			{

				result.Min = compr.CRSteplessMin;
				result.Max = 100;

				// CapReg is compared by absolute value, so a negative stored value is used as its
				// magnitude, then clamped to CRSteplessMin..100.
				if (Math.Abs(Input.CapReg) < compr.CRSteplessMin)
				{
					result.Value = compr.CRSteplessMin;
				}
				else if (Math.Abs(Input.CapReg) > 100)
				{
					result.Value = 100;
				}
				else
				{
					result.Value = Math.Abs(Input.CapReg);
				}

				result.Text = result.Value.ToString("#");
				result.Unit = "%";
			}

			return result;
		}



		//Get Modul Data

		/// <summary>
		/// Get instructions for module as found in data sources of listbox via reflection.
		/// </summary>
		/// <remarks></remarks>
		public virtual void GetModulData()
		{

			enModulID modulID = enModulID.VELVORA;

			if (Input.ModeACC)
			{

				// The last viewed accessory result wins over the stored accessory kind, so the
				// shown module matches what the user last saw.
				if (LastViewedAccResult != enAccKind.undefined && LastViewedAccResult != Input.Acc_Kind)
				{

					Input.Acc_Kind = LastViewedAccResult; //#39440

				}

				if ((Input.Acc_Kind == enAccKind.LiqReceiverHoriz) || (Input.Acc_Kind == enAccKind.LiqReceiverVert))
				{
					modulID = enModulID.ACC_FS;
				}

				if (Input.Acc_Kind == enAccKind.MotorCoupl)
				{
					modulID = enModulID.ACC_CP;
				}

				if (Input.Acc_Kind == enAccKind.OilSepar)
				{
					modulID = enModulID.ACC_OA;
				}

				if (Input.Acc_Kind == enAccKind.OilCoolerAir || Input.Acc_Kind == enAccKind.OilCoolerWater)
				{
					modulID = enModulID.ACC_OC;
				}

				if (Input.Acc_Kind == enAccKind.WaterCooledCondenser)
				{
					modulID = enModulID.ACC_WV;
				}

				if (Input.Acc_Kind == enAccKind.ExtFrequInverter)
				{
					modulID = enModulID.ACC_FI;
				}
				if (Input.Acc_Kind == enAccKind.GeneralOptions)
				{
					modulID = enModulID.ACC_IQ;
				}


            }
			else
			{
				// Module 1850 shares the module data of 1800.
				modulID = Input.ModulID == enModulID.HELICOM ? enModulID.CS : Input.ModulID;
			}

			// Title and info text are loaded again only when the module or language changes.
			if ((modulID != ModulData.ModulID) || (Options.Lang != ModulData.Lang))
			{
				ModulData.ModulID = modulID;

				ModulData.Lang = Options.Lang;
				ModulData.ModulInfoTitle = DataBase.Token(Utils.GetModuleTitle(modulID), Options.Lang);

				GetModulInfoText(modulID);
			}
		}

		/// <summary>
		/// Get website with spezial design to show SH lection
		/// </summary>
		/// <remarks></remarks>
		public virtual string GetModulTrainingHTMLPath(bool getPath = false)
		{

			string URL = "";

			string DBlocalPath = GlobalOptions.PathToImagesDirectory + @"training/";

			//only for desktop the next code is valid...
			try
			{

				string countryCode = Options.CountryCode.ToString(); //means GRC, USA, USA...
				string Lang = Options.Lang.ToString(); //means GRC, USA, USA...
				string id = Input.ModulID.ToString();

				// Lookup order: module with country and language, country with EN, language only,
				// EN, DE; with no match the result is empty.
				string fileName = "training_" + id + "_" + countryCode + "_" + Lang + ".html";

				if (!File.Exists(DBlocalPath + fileName))
				{

					fileName = "training_" + id + "_" + countryCode + "_EN.html";

					if (!File.Exists(DBlocalPath + fileName))
					{

						fileName = "training_" + id + "_" + Lang + ".html";

						if (!File.Exists(DBlocalPath + fileName))
						{

							fileName = "training_" + id + "_EN.html";

							if (!File.Exists(DBlocalPath + fileName))
							{

								fileName = "training_" + id + "_DE.html";

								if (!File.Exists(DBlocalPath + fileName))
								{

									fileName = "";

								}

							}

						}

					}

				}

				if (fileName != "")
				{
					DBlocalPath = DBlocalPath.Replace('\\', '/');
					// The desktop gets a file URL, otherwise a web path; getPath returns the plain
					// local path instead.
					URL = isDesktop ? "file://" + DBlocalPath + fileName : "/websoftware/img/training/" + fileName;
					if (getPath)
					{
						URL = DBlocalPath + fileName;
					}
				}

			}
			catch { }

			ModulData.TrainingInfoURL = (URL == "") ? "n/a" : URL;

			return (ModulData.TrainingInfoURL == "n/a") ? "" : ModulData.TrainingInfoURL;

		}

		/// <summary>
		/// complete list for order.aspx
		/// </summary>
		/// <returns></returns>
		/// <remarks></remarks>
		public virtual SortedDictionary<string, string> GetListOfUsedProducts(bool ignoreAcc = false, enCO2Step co2 = (enCO2Step)(-1), bool forTechData = false)
		{

			//Sonderfall
			//	Acc_Kind = 3 Combination CMs
			//	es wird 2 Accessouries vorgesehen aber nie gemeldet
			//	Workaround: es werden hier Zeile 0 dazu extra bilden, wenn gegeben

			SortedDictionary<string, string> diffprods = new SortedDictionary<string, string>();

			if (Input.ModeACC && !ignoreAcc)
			{
				if (LastViewedAccResult != enAccKind.undefined && LastViewedAccResult != Input.Acc_Kind)
				{
					Input.Acc_Kind = LastViewedAccResult; //#39440
					// The accessory result is recalculated after the kind changes so the product
					// list matches it.
					UpdateAccResult(); //# so ist die Rechenmethode fuer Kommunksationsmodule ModBus //# 39594 # 39595
				}

				if (Input.Acc_Kind == enAccKind.MotorCoupl)
				{

					diffprods = new SortedDictionary<string, string>();
					if (Output != null && Output.AccRes.ResList.Count > 0)
					{
						string coupling = Output.AccRes.ResList[0].Coupling;
						string chouse = Output.AccRes.ResList[0].CpHouse;
						if (!string.IsNullOrEmpty(coupling) && !string.IsNullOrEmpty(chouse))
						{
							// Add throws on a duplicate key, so coupling and housing must differ.
							diffprods.Add(coupling, coupling); //coupling
							diffprods.Add(chouse, chouse); //chousing
						}
					}


				}
				else if (Input.Acc_Kind == enAccKind.GeneralOptions)
				{

					diffprods = new SortedDictionary<string, string>();
					GeneralOptions generalOptions = GetAccessoryType<GeneralOptions>(false);
					if (generalOptions != null && generalOptions.Enabled)
					{
						diffprods.Add("CM-RC-02", "CM-RC-02");
					}

				}
				else
				{

					// This takes the Input dictionary itself, so the EVO type added below goes
					// into Input.DiffAccTypes, or into Output.DiffAccTypes when the fallback is
					// used.
					diffprods = Input.DiffAccTypes;
					if (diffprods.Count == 0 && Output != null)
					{
						diffprods = Output.DiffAccTypes;
					}

					if (Input.Acc_Kind == enAccKind.OilSepar && Output != null && Output.AccRes.ResList.Count > 0)
					{
						string secondType = Output.AccRes.ResList[0].TypeSecund.Trim();
						if (!string.IsNullOrEmpty(secondType))
						{
							diffprods.Add(secondType, secondType);
						}
					}

				}
			}
			else
			{
				//geht erst im Main view oder im Output Tabelle. sonst muss eine andere trigger als anders herausgefunden werden.
				Input.DiffComprTypes_CO2Step = co2;

				diffprods = Input.DiffComprTypes;
				if (diffprods.Count == 0 && Output != null)
				{
					// Module and CO2 step are set on Output before reading its list, which depends
					// on them.
					Output.DiffComprTypes_ModulID = Input.ModulID;
					Output.DiffComprTypes_CO2Step = co2;
					diffprods = Output.DiffComprTypes;
				}
			}

			return diffprods;

		}

		public virtual SortedDictionary<string, string> FilterListOfUsedProducts(SortedDictionary<string, string> diffprods, enProductFilter filter)
		{
			SortedDictionary<string, string> result = diffprods;
			// Only the external frequency inverter filter changes the list; others return the same
			// dictionary. Without inverter data the result is empty.
			if (filter == enProductFilter.OnlyVaripackCompr)
			{
				ExtFrequInverter FI = GetAccessoryType<ExtFrequInverter>(false);
				result = new SortedDictionary<string, string>();
				if (FI != null)
				{
					foreach (KeyValuePair<string, string> compr in diffprods)
					{
						foreach (AccessoryCompressor FIOne in FI.Compressors)
						{
							if (FIOne.CompressorType == compr.Key)
							{
								result.Add(compr.Key, compr.Value);
								break;
							}
						}
					}
				}
			}
			return result;
		}

		public string GetAsercomLink() =>
			Input.ModulID == enModulID.LH || Input.ModulID == enModulID.LSH ? "https://www.asercom.org/list-of-certified-condensing-units/?wdt_column_filter[MANUFACTURER]=TORDALIO" : "https://www.asercom.org/list-of-certified-compressors/?wdt_column_filter[manufacturer]=TORDALIO";

		public virtual double GetTempLiquidEdit_relSI() => 0;

		public virtual double GetTempLiquidEdit_relIP() => 0;
	}
}
