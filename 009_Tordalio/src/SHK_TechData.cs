/*
 * Wraps one TordalioDLL.SHK_TechData call. The constructor fills a private input record from the
 * global options, the compr string and the motor ID, and then fixes it. Execute sends that record
 * and stores the returned record and its result code.
 */
using System;

using BelraNex;

namespace Tordalio
{
    public class SHK_TechData : TordalioFunction
    {
        #region Variablen deklarieren

        private SHK_TechData_Input Input { get; set; } = new SHK_TechData_Input();
        public SHK_TechData_Output Output { get; set; } = new SHK_TechData_Output();
        #endregion
        #region Funktion
        public SHK_TechData(CalculationInput input, GlobalOptions options, string compr)
        {
            Input.i_CC = Converter.EditionDLL(options.CountryGroup, options.UserGroup, options.CountryCode);
            Input.i_Typ = compr;
            Input.i_Net = input.MotorID;
        }

        protected override void Execute()
        {
            Output = TordalioDLL.SHK_TechData(Input);
            error = Output.result;
        }
        #endregion
    }
}
