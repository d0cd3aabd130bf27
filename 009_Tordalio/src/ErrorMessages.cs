/*
 * Fixed error texts, one for each lookup routine, each made of "Error in " plus that routine's
 * name and empty parentheses. Callers use them to report which routine failed without building the
 * text each time. They are compile-time constants, so any change takes effect only when the code
 * that uses them is rebuilt.
 */
namespace Tordalio
{
    public static class ErrorMessages
    {
        /// <summary>
        /// The routine name in each text is copied exactly as written, spelling included, so a
        /// search for a text must use these exact characters.
        /// </summary>
        public const string EvaporatorCapacitylList = "Error in GetEvaporatorCapacitylList()";
        public const string EvaporatorCapacityEdit = "Error in GetEvaporatorCapacityEdit()";
        public const string LiqTempModeList = "Error in GetLiqTempModeList()";
        public const string ShellSide2Edit = "Error in GetShellSide2Edit()";
        public const string ShellSide3Edit = "Error in GetShellSide3Edit()";
        public const string MaxPreassureDrop = "Error in GetMaxPreassureDrop()";
        public const string Subcooling = "Error in GetSubcooling()";
        public const string RefrigerantParameter = "Error in GetRefrigerantParameter()";
        public const string EvapTempDew = "Error in GetEvapTempDew()";
        public const string EvapTempStart = "Error in GetEvapTempStart()";
        public const string EvapTempMean = "Error in GetEvapTempMean()";
        public const string Superheating = "Error in GetSuperheating()";
        public const string MaxHEXPressureDrop = "Error in GetMaxHEXPressureDrop()";
        public const string TeDewRange = "Error in GetTeDewRange()";
        public const string ShellRange = "Error in GetShellRange()";
        public const string RefrigerantsList = "Error in GetRefrigerantsList()";
        public const string OilConcentrationMass = "Error in GetOilConcentrationMass()";
        public const string FoulingFactor = "Error in GetFoulingFactor()";
        public const string OilViscosity = "Error in GetOilViscosity()";
    }
}
