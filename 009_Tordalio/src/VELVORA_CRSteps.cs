/*
 * Prepares and runs a VELVORA CR steps query for one named compressor. The constructor fills the
 * BelraNex input with flags, series number, compressor type, edition and operating mode. Execute
 * passes that input to TordalioDLL, keeps the output and copies its result code into error.
 */
using System;
using BelraNex;

namespace Tordalio
{
    public class VELVORA_CRSteps : TordalioFunction
    {
        BelraNex.VELVORA_CRSteps_Input input = new VELVORA_CRSteps_Input();

        public BelraNex.VELVORA_CRSteps_Input Input
        {
            get { return input; }
            set { input = value; }

        }
        BelraNex.VELVORA_CRSteps_Output output = new VELVORA_CRSteps_Output();

        public BelraNex.VELVORA_CRSteps_Output Output
        {
            get { return output; }
            set { output = value; }
        }

        public VELVORA_CRSteps(CalculationInput input, GlobalOptions options, string compr)
        {
            Input.i_Flags = input.Flags;
            Input.i_Serie = Converter.SeriesNo(input, false,enCO2Step.undefined);
            Input.i_Typ = compr;
            
            Input.i_CC = Converter.EditionDLL(options.CountryGroup,options.UserGroup,options.CountryCode); //Editions

            Input.i_OP = Converter.OpModeDLLNo(input, false);

            // For the US country group the edition code is set to 0, whatever EditionDLL returned.
            if (options.CountryGroup == enCountryGroup.US)
            {
                Input.i_CC = 0;
            }
        }
       
        protected override void Execute()
        {
            #region Calculate

            //velvora steps output
            output = TordalioDLL.VELVORA_CRSteps(input);
            error = output.result;

            #endregion
        }
    }
}
