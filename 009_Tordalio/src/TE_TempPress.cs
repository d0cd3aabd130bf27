/*
 * Gets a pressure for one temperature through TordalioDLL.TE_TempPress. The constructor puts the
 * refrigerant file path, the flags, the converted refrigerant name and the temperature into
 * private fields. The public I_ properties can change these fields until Execute runs, because
 * Execute copies them into the input record only at call time. O_P is updated only when the result
 * code is zero.
 */
using System;
using BelraNex;

namespace Tordalio
{
    public class TE_TempPress : TordalioFunction
    {
        #region Variablen deklarieren

        // alle möglichen Eingaben
        private int i_Flags;
        /// <summary>
        /// This initializer and the constructor read the same global path. The I_RPath setter can
        /// replace the path before Execute runs.
        /// </summary>
        private string i_RPath = GlobalOptions.PathToRefrigerantFiles;
        private string i_Ref = "";
        private double i_T;

        // alle möglichen Ausgaben
        private double o_P;
        #endregion

        #region *** externe Variablen ***
        // eingabe
        private TE_TempPress_Input Input { get; set; } = new TE_TempPress_Input();
        // ausgabe
        public TE_TempPress_Output Output { get; set; } = new TE_TempPress_Output();
        // getter für die interne Variablen
        public string I_RPath
        {
            get { return i_RPath; }
            set { i_RPath = value; }
        }
        public int I_Flags
        {
            get { return i_Flags; }
            set { i_Flags = value; }
        }
        public string I_Ref
        {
            get { return i_Ref; }
            set { i_Ref = value; }
        }
        public double I_T
        {
            get { return i_T; }
            set { i_T = value; }
        }
        public double O_P
        {
            // This property is read-only. After a failed Execute it still holds 0, or the value
            // from the last successful run, so check the error code first.
            get { return o_P; }
        }
        #endregion *** externe Variablen ***

        #region Funktion
        public TE_TempPress(
            CalculationInput input,
            double temp
        )
        {

            // *********************
            // Pfad zu den Stoffdaten
            i_RPath = GlobalOptions.PathToRefrigerantFiles;

            i_Flags = input.Flags;
            i_Ref = Converter.Ref(input.Refrigerant, false);
            i_T = temp;
        }

        protected override void Execute()
        {

            // Input befüllen
            Input.i_RPath = i_RPath;
            Input.i_Flags = i_Flags;
            Input.i_Ref = i_Ref;
            Input.i_T = i_T;

            // Output mit Berechnungsergebnis aus Input befüllen
            Output = TordalioDLL.TE_TempPress(Input);

            // Fehlermeldung des Berechnungsergebnis an
            // den Fehlercode anhängen
            error = Output.result;

            // A non-zero result leaves o_P unchanged, while Output already holds the failed
            // record.
            if (error == 0)
            {
                // alle Output-Variablen sinnvoll verwursten
                o_P = Output.o_P;
            }
        }
        #endregion
    }
}
