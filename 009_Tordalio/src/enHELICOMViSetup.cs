namespace Tordalio
{
    /// <summary>
    /// Valume-Index Selection Toolbox
    /// </summary>
    public enum enHELICOMViSetup
    {
		/// <summary>
		/// Setup letters map to fixed values 0–4.
		/// </summary>
		C   = 0,
		E   = 1,
		H   = 2,
		M   = 3,
		P   = 4 
    };
}
