/*
 * Holds unit labels, result values and global settings for fluid physical-property calculations.
 * CPhysPropUnit hands out fixed unit labels. CPhysPropResult is a plain holder of 21 float
 * property values that callers fill and read through paired set_/get_ methods.
 * CPhysPropCalculator's enums name the properties, error codes and fluid states.
 * CPhysPropGlobalSetting writes process-wide state: the current directory, and a fluid code and
 * concentration per side in CAPPLIB_Decl's shared arrays. A result's unit comes from
 * CAPPLIB_Decl.GetPhysPropUnit, not from CPhysPropUnit, so the two sources of unit labels are
 * separate.
 */
using System.Runtime.CompilerServices;

namespace SolroVik { 
	/// <summary>
	/// Every instance returns the same labels, mostly SI-based, except viscosity in cP and
	/// temperature in C; there are no setters, so the labels cannot change after construction. The
	/// empty initializers never reach callers because the constructor overwrites every field.
	/// </summary>
	class CPhysPropUnit {
		string mvaruTemperature = "";
		string mvaruPressure = "";
		string mvaruDensity = "";
		string mvaruThermalConductivity = "";
		string mvaruSpecificHeat = "";
		string mvaruViscosity = "";
		string mvaruLatentHeat = "";
		string mvaruSurfaceTension = "";
		string mvaruEnthalpy = "";
		string mvaruEntropy = "";
		string mvaruMolecularWeight = "";
	
		public CPhysPropUnit() {
			mvaruTemperature = "C";
			mvaruPressure = "Pa";
			mvaruDensity = "kg/m3";
			mvaruThermalConductivity = "W/m-K";
			mvaruSpecificHeat = "J/kg-K";
			mvaruViscosity = "cP";
			mvaruLatentHeat = "J/kg";
			mvaruSurfaceTension = "N/m";
			mvaruEnthalpy = "J/kg";
			mvaruEntropy = "J/kg-K";
			mvaruMolecularWeight = "g/mol";
		}
	
		public string uMolecularWeight() { 
			return mvaruMolecularWeight; 
		}
	
		public string uEntropy() { 
			return mvaruEntropy; 
		}
	
		public string uEnthalpy() { 
			return mvaruEnthalpy; 
		}
	
		public string uSurfaceTension() { 
			return mvaruSurfaceTension; 
		}
	
		public string uLatentHeat() { 
			return mvaruLatentHeat; 
		}
	
		public string uViscosity() { 
			return mvaruViscosity; 
		}
	
		public string uSpecificHeat() { 
			return mvaruSpecificHeat; 
		}
	
		public string uThermalConductivity() { 
			return mvaruThermalConductivity;
		}
	
		public string uDensity() { 
			return mvaruDensity; 
		}
	
		public string uPressure() { 
			return mvaruPressure;
		}
	
		public string uTemperature() { 
			return mvaruTemperature; 
		}
	}
	
	/// <summary>
	/// Fields start at 0 and no getter checks whether its value was ever set, so an unset property
	/// reads back as 0 with no sign that it is missing.
	/// </summary>
	public class CPhysPropResult {
		float mvarSaturationPressure;
		float mvarSaturationTemperature;
		float mvarDensityLiquid;
		float mvarDensityVapor;
		float mvarThermalConductivityLiquid;
		float mvarThermalConductivityVapor;
		float mvarSpecificHeatLiquid;
		float mvarSpecificHeatVapor;
		float mvarViscosityLiquid;
		float mvarViscosityVapor;
		float mvarLatentHeat;
		float mvarSurfaceTension;
		float mvarEnthalpyLiquid;
		float mvarEnthalpyVapor;
		float mvarEntropyLiquid;
		float mvarEntropyVapor;
		float mvarMolecularWeight;
		float mvarCriticalPressure;
		float mvarCriticalTemperature;
		float mvarGlide;
		float mvarFreezingPoint;
	
		/// <summary>
		/// The unit depends only on ePhysProp and not on any value stored in this instance, so it
		/// can be called before any set_ method.
		/// </summary>
		public string GetUnit(CPhysPropCalculator.ppProperty ePhysProp) {
			return CAPPLIB_Decl.GetPhysPropUnit(ePhysProp);
		}
	
		public void set_FreezingPoint(float vData) {
			mvarFreezingPoint = vData;
		}
	
		public float get_FreezingPoint() { 
			return mvarFreezingPoint;
		}
	
		public void set_Glide(float vData) { 
			mvarGlide = vData; 
		}
	
		public float get_Glide() { 
			return mvarGlide; 
		}
	
		public void set_CriticalTemperature(float vData) { 
			mvarCriticalTemperature = vData;
		}
	
		public float get_CriticalTemperature() { 
			return mvarCriticalTemperature;
		}
	
		public void set_CriticalPressure(float vData) { 
			mvarCriticalPressure = vData;
		}
	
		public float get_CriticalPressure() { 
			return mvarCriticalPressure; 
		}
	
		public void set_MolecularWeight(float vData) { 
			mvarMolecularWeight = vData;
		}
	
		public float get_MolecularWeight() { 
			return mvarMolecularWeight;
		}
	
		public void set_EntropyVapor(float vData) { 
			mvarEntropyVapor = vData; 
		}
	
		public float get_EntropyVapor() { 
			return mvarEntropyVapor;
		}
	
		public void set_EntropyLiquid(float vData) { 
			mvarEntropyLiquid = vData;
		}
	
		public float get_EntropyLiquid() { 
			return mvarEntropyLiquid; 
		}
	
		public void set_EnthalpyVapor(float vData) { 
			mvarEnthalpyVapor = vData;
		}
	
		public float get_EnthalpyVapor() { 
			return mvarEnthalpyVapor; 
		}
	
		public void set_EnthalpyLiquid(float vData) { 
			mvarEnthalpyLiquid = vData;
		}
	
		public float get_EnthalpyLiquid() { 
			return mvarEnthalpyLiquid;
		}
	
		public void set_SurfaceTension(float vData) { 
			mvarSurfaceTension = vData;
		}
	
		public float get_SurfaceTension() { 
			return mvarSurfaceTension;
		}
	
		public void set_LatentHeat(float vData) { 
			mvarLatentHeat = vData;
		}
	
		public float get_LatentHeat() { 
			return mvarLatentHeat;
		}
	
		public void set_ViscosityVapor(float vData) { 
			mvarViscosityVapor = vData;
		}
	
		public float get_ViscosityVapor() { 
			return mvarViscosityVapor;
		}
	
		public void set_ViscosityLiquid(float vData) { 
			mvarViscosityLiquid = vData;
		}
	
		public float get_ViscosityLiquid() { 
			return mvarViscosityLiquid;
		}
	
		public void set_SpecificHeatVapor(float vData) { 
			mvarSpecificHeatVapor = vData;
		}
	
		public float get_SpecificHeatVapor() { 
			return mvarSpecificHeatVapor; 
		}
	
		public void set_SpecificHeatLiquid(float vData) { 
			mvarSpecificHeatLiquid = vData; 
		}
	
		public float get_SpecificHeatLiquid() { 
			return mvarSpecificHeatLiquid;
		}
	
		public void set_ThermalConductivityVapor(float vData) { 
			mvarThermalConductivityVapor = vData;
		}
	
		public float get_ThermalConductivityVapor() { 
			return mvarThermalConductivityVapor;
		}
	
		public void set_ThermalConductivityLiquid(float vData) { 
			mvarThermalConductivityLiquid = vData;
		}
	
		public float get_ThermalConductivityLiquid() { 
			return mvarThermalConductivityLiquid; 
		}
	
		public void set_DensityVapor(float vData) { 
			mvarDensityVapor = vData; 
		}
	
		public float get_DensityVapor() { 
			return mvarDensityVapor; 
		}
	
		public void set_DensityLiquid(float vData) { 
			mvarDensityLiquid = vData;
		}
	
		public float get_DensityLiquid() { 
			return mvarDensityLiquid;
		}
	
		public void set_SaturationTemperature(float vData) {
			mvarSaturationTemperature = vData; 
		}
	
		public float get_SaturationTemperature() { 
			return mvarSaturationTemperature; 
		}
	
		public void set_SaturationPressure(float vData) { 
			mvarSaturationPressure = vData;
		}
	
		public float get_SaturationPressure() { 
			return mvarSaturationPressure;
		}
	}
	
	public partial class CPhysPropCalculator {
		
		/// <summary>
		/// Codes are spaced ten apart starting at 1000.
		/// </summary>
		public enum ppError {
			ppaNotReadData = 1000,
			ppNotOpenBnr = 1010,
			ppNotValidProperty = 1020,
			ppFluidNotSet = 1030
		}
		
		/// <summary>
		/// Values run from 0 to 21 in declaration order. Inserting or reordering a member renumbers
		/// every member after it.
		/// </summary>
		public enum ppProperty {
			ppSATURATION_PRESSURE,
			ppSATURATION_TEMPERATURE,
			ppDENSITY_LIQUID,
			ppDENSITY_VAPOR,
			ppTHERMAL_CONDUCTIVITY_LIQUID,
			ppTHERMAL_CONDUCTIVITY_VAPOR,
			ppSPECIFIC_HEAT_LIQUID,
			ppSPECIFIC_HEAT_VAPOR,
			ppVISCOSITY_LIQUID,
			ppVISCOSITY_VAPOR,
			ppLATENT_HEAT,
			ppSURFACE_TENSION,
			ppENTHALPY_LIQUID,
			ppENTHALPY_VAPOR,
			ppENTROPY_LIQUID,
			ppENTROPY_VAPOR,
			ppMOLECULAR_WEIGHT,
			ppCRITICAL_PRESSURE,
			ppCRITICAL_TEMPERATURE,
			ppGLIDE,
			ppFREEZING_POINT,
			/// <summary>
			/// ppQUALITY, value 21, is the only member with no matching field or set_/get_ pair in
			/// CPhysPropResult.
			/// </summary>
			ppQUALITY
		}
		
		/// <summary>
		/// ppLiquid is pinned to 0, so the rest follow as 1 to 6 in declaration order, ending with
		/// ppNotApplicable as 6.
		/// </summary>
		public enum ppFluidState {
			ppLiquid = 0,
			ppVapor,
			ppSubcooledLiquid,
			ppSuperheatedVapor,
			ppLiquidVaporMixture,
			ppSaturated,
			ppNotApplicable
		}
	}

	public class CPhysPropGlobalSetting { 
		public void SetPhysPropWorkingFolder(string sWorkingFolder) { 
			// Changes the current directory of the whole process, so every relative path opened
			// afterwards, from any thread, resolves against sWorkingFolder. There is no catch
			// here, so a missing or invalid folder throws to the caller.
			System.IO.Directory.SetCurrentDirectory(sWorkingFolder);
		}
	
		public void SetPhysPropWorkingDrive(string sWorkingDrive) {
			// no needed
		}
	
		/// <summary>
		/// shSIDE indexes both shared arrays, so each side keeps its own fluid code and
		/// concentration until a later call for that side overwrites them.
		/// </summary>
		public void SetPhysPropFluid(short shSIDE, int iFluidCode, float flConcentration) {
			try { 
				// If this assignment succeeds and the next one throws, the side keeps the new
				// fluid code with its old concentration.
				CAPPLIB_Decl.pintFluid[shSIDE] = iFluidCode; 
				CAPPLIB_Decl.pdblConc[shSIDE] = flConcentration;
			} 
			catch { 
				// Any exception, such as one from an out-of-range shSIDE, stops here: it is
				// reported through CheckForError with CAPPLIB_Decl.psEM and an empty second
				// argument and is not rethrown.
				CAPPLIB_Decl.CheckForError(CAPPLIB_Decl.psEM, "");
			}
		}
	}
}
