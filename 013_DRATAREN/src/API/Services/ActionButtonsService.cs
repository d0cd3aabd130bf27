/*
 * Builds the PDF export dialog for a calculation and turns the options chosen in it into a query
 * string. GeneratePdfModal describes eight inputs, named Output_Pages1 to Output_Pages5 and
 * Output_Headline1 to Output_Headline3. GeneratePdfDownloadUrl reads submitted values under the
 * same names and copies them onto calc.Input. It then builds the string from calc.Input, so the
 * flags on the calculation object are the state the two methods share.
 */
using Tordalio;
using API.DTOs;
using API.IServices;
using API.Utils;
using System.Drawing.Printing;
using System.Windows.Forms;
using TordalioTypes;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Http;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Microsoft.Extensions.Configuration;
using Azure.Storage.Blobs.Specialized;
using Azure.Storage.Sas;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;

namespace API.Services
{
    /// <summary>
    /// Holds no fields; each method works only on the calculation object passed to it.
    /// </summary>
    public class ActionButtonsService : IActionButtonsService
    {
        /// <summary>
        /// Labels come in the calculation's language. Only the result-pages checkbox starts
        /// checked. For the LvdSeCalcBTTI module the fifth page input is removed, leaving seven
        /// inputs.
        /// </summary>
        public PdfModalDto GeneratePdfModal(CalculationBase calc)
        {
            enLanguage L = calc.Options.Lang;
            // GetUserHeadlines is called on Usr before its OutputHeadLine options are read, so the
            // three text inputs are prefilled with the user's headlines.
            UserData Usr = calc.User;

            // Labels
            var okBtnLabel = DataBase.Token("GLOB_File", L);
            var closeBtnLabel = DataBase.Token("GLOB_Close", L);
            var header = DataBase.Token("Drk_OutputPDF", L);

            // Get user headlines
            Usr.GetUserHeadlines();

            // Pdf properties
            var pdfProperties = new List<PdfPropertyDto>{
                new PdfPropertyDto() { Label = DataBase.Token("Output_Titlepage", L),  Type = InputTypes.CheckBox.ToString(),  InputName = "Output_Pages1" , Value = false},
                new PdfPropertyDto() { Label = DataBase.Token("Output_Surveypage", L),  Type = InputTypes.CheckBox.ToString(), InputName = "Output_Pages2" , Value = false},
                new PdfPropertyDto() { Label = DataBase.Token("Output_Resultpages", L), Type = InputTypes.CheckBox.ToString(), InputName = "Output_Pages3" , Value = true},
                new PdfPropertyDto() { Label = DataBase.Token("Output_Datapages", L), Type = InputTypes.CheckBox.ToString(), InputName = "Output_Pages4" , Value = false},
                new PdfPropertyDto() { Label = DataBase.Token("Acc_Acc", L), Type = InputTypes.CheckBox.ToString(), InputName = "Output_Pages5" , Value = false},
                new PdfPropertyDto() { Label = DataBase.Token("Opt_Kz1", L), Type = InputTypes.Text.ToString(), InputName = "Output_Headline1" , Value = Usr.Options.OutputHeadLine1 },
                new PdfPropertyDto() { Label = DataBase.Token("Opt_Kz2", L), Type = InputTypes.Text.ToString(), InputName = "Output_Headline2" , Value = Usr.Options.OutputHeadLine2},
                new PdfPropertyDto() { Label = DataBase.Token("Opt_Kz3", L), Type = InputTypes.Text.ToString(), InputName = "Output_Headline3", Value = Usr.Options.OutputHeadLine3 }
            };

            // Remove Pages5
            if (calc.Input.ModulID == ModulIDs.LvdSeCalcBTTI)
            {
                // Remove 
                pdfProperties.RemoveAll(pdfProperty => pdfProperty.InputName == "Output_Pages5");
            }

            // Return
            var result = new PdfModalDto()
            {
                OkBtnLabel = okBtnLabel,
                CloseBtnLabel = closeBtnLabel,
                Header = header,
                PdfInputs = pdfProperties
            };
            return result;
        }

        /// <summary>
        /// When pdfInputsDto is null, the page flags already stored on calc.Input are used
        /// unchanged.
        /// </summary>
        public string GeneratePdfDownloadUrl(CalculationBase calc, PdfDownloadDto pdfInputsDto)
        {
            // Update calc inputs
            if (pdfInputsDto != null)
            {
                // Writing onto calc.Input changes the calculation object itself, so the choices
                // remain on it after this call.
                calc.Input.Output_Pages1 = pdfInputsDto.PdfParams.Output_Pages1;
                calc.Input.Output_Pages2 = pdfInputsDto.PdfParams.Output_Pages2;
                calc.Input.Output_Pages3 = pdfInputsDto.PdfParams.Output_Pages3;
                calc.Input.Output_Pages4 = pdfInputsDto.PdfParams.Output_Pages4;
                calc.Input.Output_Pages5 = pdfInputsDto.PdfParams.Output_Pages5;
                calc.Input.Output_Headline1 = pdfInputsDto.PdfParams.Output_Headline1;
                calc.Input.Output_Headline2 = pdfInputsDto.PdfParams.Output_Headline2;
                calc.Input.Output_Headline3 = pdfInputsDto.PdfParams.Output_Headline3;
            }

            // Generate params
            string cid = string.Concat("cid=", calc.CalcID.ToString() + "&");
            // For CalcID 42 this gives "cid=42&format=pdf".
            cid += "format=pdf";

            // Pdf pages
            string pdfPages = "&pages=";
            // Each checked page adds its code with a trailing bar; pages 1 and 3 give
            // "&pages=p1|p3|", while no checked pages leave "&pages=" with nothing after it.
            if (calc.Input.Output_Pages1) pdfPages += "p1|";
            if (calc.Input.Output_Pages2) pdfPages += "p2|";
            if (calc.Input.Output_Pages3) pdfPages += "p3|";
            if (calc.Input.Output_Pages4) pdfPages += "p4|";
            if (calc.Input.Output_Pages5) pdfPages += "p5|";

            // Pdf params
            string result = "cont=res&" + cid + pdfPages + "&clientDate=" + pdfInputsDto?.PdfParams.clientDate;
            // Example: "cont=res&cid=42&format=pdf&pages=p3|&clientDate=" followed by the client
            // date. With a null pdfInputsDto the date part is empty, because concatenating null
            // adds nothing.
            return result;

        }

    }
}
