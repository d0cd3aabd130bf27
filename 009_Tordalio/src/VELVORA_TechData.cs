/*
 * Prepares and runs a VELVORA technical data query for one named compressor. The constructor sets
 * edition, type and motor ID. Execute sends them to TordalioDLL with the CO2 transcritical flag,
 * then keeps the output and its result code.
 */
using System;
using BelraNex;

namespace Tordalio
{
    public class VELVORA_TechData : TordalioFunction
    {
        /// <summary>
        /// Is CO2 transcritical refrigerant
        /// </summary>
        public bool IsCO2Transcritical { get; set; }

        public BelraNex.VELVORA_TechData_Input Input { get; set; } = new BelraNex.VELVORA_TechData_Input();

        public BelraNex.VELVORA_TechData_Output Output { get; set; } = new BelraNex.VELVORA_TechData_Output();
        #region Constructor
        public VELVORA_TechData(CalculationInput input, GlobalOptions options, string compr)
        {
            // EditionDLL picks the edition from country group, user group and country code; the US
            // check below may replace it.
            Input.i_CC = Converter.EditionDLL(options.CountryGroup,options.UserGroup,options.CountryCode); //Editions
            Input.i_Typ = compr;
            Input.i_Net = input.MotorID;

            // Same US edition override as in VELVORA_CRSteps.
            if (options.CountryGroup == enCountryGroup.US)
            {
                Input.i_CC = 0;
            }

            // Unlike VELVORA_Design, no operating-mode check is made here.
            IsCO2Transcritical = input.Refrigerant == enRef.R744 && input.ComprKind == enComprKind.VELVORA_CO2Trans;
        }
        #endregion

        protected override void Execute()
        {
            #region Calculate

            // Output is replaced by the DLL result on every call, and its result code becomes
            // error.
            Output = TordalioDLL.VELVORA_TechData(Input, IsCO2Transcritical);
            error = Output.result;

            #endregion
        }
    }
}
