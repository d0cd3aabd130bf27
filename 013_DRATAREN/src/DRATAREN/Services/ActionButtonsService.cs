using DRATAREN.DTOs;
using DRATAREN.IServices;
using Tordalio;
using System;
using System.Collections.Generic;
using System.Linq;
using Tordalio;
using DRATAREN.Utils;


namespace DRATAREN.Services
{
    /// <summary>
    /// Builds the PDF export dialog and the matching download query. Labels are looked up through
    /// DataBase.Token in the calculation's language.
    /// </summary>
    public class ActionButtonsService : IActionButtonsService
    {
        /// <summary>
        /// Method to generate the pdf modal dto given a calculation object which contains the user and options objects.
        /// </summary>
        public PdfModalDto GeneratePdfModal(CalculationBase calc)
        {
            var lang = calc.Options.Lang;
            var user = calc.User;
            var okBtn = DataBase.Token("GLOB_File", lang);
            var closeBtn = DataBase.Token("GLOB_Close", lang);
            var header = DataBase.Token("Drk_OutputPDF", lang);
            user.GetUserHeadlines();
            // Each InputName matches a property name in PdfParams and calc.Input, so the client
            // can post the values back under the same keys. The results pages are the only page
            // checked by default.
            var pdfInputs = new List<PdfPropertyDto>
            {
                new PdfPropertyDto
                {
                    Label = DataBase.Token("Output_Titlepage", lang),
                    Type = InputTypes.CheckBox.ToString(),
                    InputName = "Output_Pages1",
                    Value = false
                },
                new PdfPropertyDto
                {
                    Label = DataBase.Token("Output_Surveypage", lang),
                    Type = InputTypes.CheckBox.ToString(),
                    InputName = "Output_Pages2",
                    Value = false
                },
                new PdfPropertyDto
                {
                    Label = DataBase.Token("Output_Resultpages", lang),
                    Type = InputTypes.CheckBox.ToString(),
                    InputName = "Output_Pages3",
                    Value = true
                },
                new PdfPropertyDto
                {
                    Label = DataBase.Token("Output_Datapages", lang),
                    Type = InputTypes.CheckBox.ToString(),
                    InputName = "Output_Pages4",
                    Value = false
                },
                new PdfPropertyDto
                {
                    Label = DataBase.Token("Acc_Acc", lang),
                    Type = InputTypes.CheckBox.ToString(),
                    InputName = "Output_Pages5",
                    Value = false
                },
                new PdfPropertyDto
                {
                    Label = DataBase.Token("Opt_Kz1", lang),
                    Type = InputTypes.Text.ToString(),
                    InputName = "Output_Headline1",
                    Value = user.Options.OutputHeadLine1
                },
                new PdfPropertyDto
                {
                    Label = DataBase.Token("Opt_Kz2", lang),
                    Type = InputTypes.Text.ToString(),
                    InputName = "Output_Headline2",
                    Value = user.Options.OutputHeadLine2
                },

                new PdfPropertyDto
                {
                    Label = DataBase.Token("Opt_Kz3", lang),
                    Type = InputTypes.Text.ToString(),
                    InputName = "Output_Headline3",
                    Value = user.Options.OutputHeadLine3
                },
            };

            // The SQD module gets no accessories page option. Removal is by InputName, so renaming
            // "Output_Pages5" above without changing this filter would leave the checkbox in the
            // modal.
            if (calc.Input.ModulID == enModulID.SQD)
            {
                pdfInputs.RemoveAll((PdfPropertyDto pdfProperty) => pdfProperty.InputName == "Output_Pages5");
            }

            var pdfModalDto = new PdfModalDto
            {
                OkBtnLabel = okBtn,
                CloseBtnLabel = closeBtn,
                Header = header,
                PdfInputs = pdfInputs
            };
            return pdfModalDto;
        }

        /// <summary>
        /// Function to create a url query for downloading the PDF. The function recieves as parameters the calculation object, because we need
        /// the CalcID and the options. The actual options that determine what gets inside the PDF like the Output variables or the clientDate
        /// come from the request DTO
        /// </summary>
        public string GeneratePdfDownloadUrl(CalculationBase calc, PdfDownloadDto pdfInputsDto)
        {
            // Add the options sent by the request dto that are chosen by the user in the PDF modal.
            if (pdfInputsDto != null)
            {
                // Copying these values changes calc.Input itself, so the user's choices stay on
                // the calculation after this call, not only in the returned string.
                calc.Input.Output_Pages1 = pdfInputsDto.PdfParams.Output_Pages1;
                calc.Input.Output_Pages2 = pdfInputsDto.PdfParams.Output_Pages2;
                calc.Input.Output_Pages3 = pdfInputsDto.PdfParams.Output_Pages3;
                calc.Input.Output_Pages4 = pdfInputsDto.PdfParams.Output_Pages4;
                calc.Input.Output_Pages5 = pdfInputsDto.PdfParams.Output_Pages5;
                calc.Input.Output_Headline1 = pdfInputsDto.PdfParams.Output_Headline1;
                calc.Input.Output_Headline2 = pdfInputsDto.PdfParams.Output_Headline2;
                calc.Input.Output_Headline3 = pdfInputsDto.PdfParams.Output_Headline3;
            }

            // Now it's created the query part in the url for the pdf generation
            string requestQuery = "cid=" + calc.CalcID.ToString() + "&";
            requestQuery += "format=pdf";
            requestQuery += "&pages=";
            // The page tokens are appended in fixed order p1 to p5, matching Output_Pages1 to
            // Output_Pages5, whatever order the client sent them in.
            if (calc.Input.Output_Pages1)
            {
                requestQuery += "p1|";
            }
            if (calc.Input.Output_Pages2)
            {
                requestQuery += "p2|";
            }
            if (calc.Input.Output_Pages3)
            {
                requestQuery += "p3|";
            }
            if (calc.Input.Output_Pages4)
            {
                requestQuery += "p4|";
            }
            if (calc.Input.Output_Pages5)
            {
                requestQuery += "p5|";
            }
            // If pdfInputsDto is null, clientDate is appended with an empty value, and the pages
            // come from whatever calc.Input already held. The pages list always ends with "|" when
            // any page is chosen, e.g. pages 1 and 3 give "pages=p1|p3|&clientDate=...". With no
            // pages chosen it is "pages=&clientDate=...".
            string downloadUrl = "cont=res&" + requestQuery + "&clientDate=" + pdfInputsDto?.PdfParams.clientDate;


            return downloadUrl;
        }
    }
}
