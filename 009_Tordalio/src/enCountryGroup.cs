namespace Tordalio
{
 	/// <summary>
 	/// Country group; 0 is international.
 	/// </summary>
 	public enum enCountryGroup
	{
		INT			= 0, // INT
		US			= 1, // US
        EU          = 2, // EU
        CN          = 3  // China
    };
}
