/*
 * External links held as German and English pairs for three targets, plus one gas cooler tool link
 * and a sign-out callback path that, unlike the others, is relative and needs a base address.
 */
namespace DRATAREN.Utils
{
    /// <summary>
    /// Constants for URLs
    /// </summary>
    public static class Urls
    {
        //RefrigerantReport
        public const string RefReportGermanLink = "https://www.bitzerkältemittelreport.com/";

        //RefrigerantReport
        public const string RefReportLink = "https://www.tordalio-refrigerantreport.com/";

        //SmarTube
        public const string SmarTubeGermanLink = "https://www.tordalio.de/at/de/tools-archiv/software/software/smartube.jsp";

        //SmarTube
        public const string SmarTubeLink = "https://www.tordalio.de/gb/en/tools-archive/software/software/smartube.jsp";

        //AWA
        public const string AwaLinkDE = "https://products.awa-armaturenwerk.de/?lg=de";

        /// <summary>
        /// Differs from the DE link only in its lg query value, en in place of de.
        /// </summary>
        public const string AwaLinkEN = "https://products.awa-armaturenwerk.de/?lg=en";

        //CO2 Gas cooler
        public const string Co2GasCoolerLink = "https://tools.tordalio.de/gascooler-tool/";

        //Redirect URL signout-oidc
        public const string LogoutRedirectCallbackUrl = "/signout-callback-oidc";
    }
}
