using System;

namespace Tordalio
{
    /// <summary>
    /// A saved user project: the module, its calculation inputs and the user's options, written
    /// and read with BinaryFormatter as a ".tordalio" file.
    /// </summary>
    [Serializable]
    public class TordalioProjectFile
    {
        public enModulID ModulID { get; set; }
        public CalculationInput Input { get; set; }
        public GlobalOptions? Options { get; set; }

        public TordalioProjectFile(enModulID modulID, CalculationInput input, GlobalOptions? options)
        {
            ModulID = modulID;
            Input = input;
            Options = options;
        }

        public TordalioProjectFile(CalculationBase calc)
            : this(calc.Input.ModulID, calc.Input, calc.Options)
        {
        }
    }
}
