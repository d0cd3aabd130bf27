namespace Tordalio
{
	/// <summary>
	/// Compressor configuration; the CO2 kinds are for subcritical and transcritical use.
	/// </summary>
	public enum enComprKind
	{
		Single = 0,
		Tandem = 1,
		VELVORA_CO2Sub = 2,
        VELVORA_CO2Trans = 3,
        // no compressor kind chosen (read by DRATAREN's limit diagram set point)
        undefined = -1
    };
}
