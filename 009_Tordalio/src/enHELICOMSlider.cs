namespace Tordalio
{
    /// <summary>
    /// Slider Switch for choosing between either VI-Slider or CR-Slider
    /// </summary>
    public enum enHELICOMSlider
    {
		/// <summary>
		/// Value 0 is the Vi slider and 1 is the CR slider.
		/// </summary>
		ViSlider   = 0,
		CRSlider   = 1
    };
}
