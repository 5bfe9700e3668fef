/*
 * Builds the HTML report from the checked server groups as one string: a fixed head with inline
 * CSS, a table with one row per URL, and closing tags. Rows of one group share a background shade,
 * and the shade alternates between groups. The group name and information cells span all rows of
 * their group. Each status is shown as an element whose CSS class carries an icon for available,
 * not available or anything else.
 */
using System.Linq;
using BackendserverAvailabilityDiagnosis.Properties;

namespace BackendserverAvailabilityDiagnosis
{
    public class HtmlHelper
    {
        /// <summary>
        /// Fixed page head whose style block defines the tg table look, the darker and brighter
        /// shades with centered "2" variants for the status column, and the three status icon
        /// classes used by GetImageSourceFromServerStatus.
        /// </summary>
        private const string HtmlStringBegin = "<html><header><meta charset=\"UTF-8\"><title>Backend Server Availability Diagnosis</title></header><body>\r\n" +
"<style type=\"text/css\">"
+ " .tg {border-collapse:collapse; border-spacing:0; border-color:whitesmoke;} "
+ ".tg th {font-family:Arial, sans-serif; font-size:14px; font-weight:bold; padding: 10px 5px; border-style:solid; border-width:1px; border-color:whitesmoke; overflow: hidden; word-break:normal; color:#FFFFFF; background-color:#3F9AC9;} "
+ ".tg td {font-family:Arial, sans-serif; font-size:14px; padding:10px 5px; border-style:solid; border-width:1px; border-color:whitesmoke; overflow:hidden; word-break:normal; vertical-align:middle} "
+ ".tg .darker {background-color:#e2e2e2; color:#212020;} "
+ ".tg .darker2 {background-color:#e2e2e2; color:#212020; text-align:center;} "
+ ".tg .brighter {background-color:whitesmoke; color:#212020;} "
+ ".tg .brighter2 {background-color:whitesmoke; color:#212020; text-align:center;} "
+ ".imgAvailable {width:32px; height:34px; background-image:url('data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAACAAAAAiCAYAAAA+stv/AAAAGXRFWHRTb2Z0d2FyZQBBZG9iZSBJbWFnZVJlYWR5ccllPAAAAcdJREFUeNpiYBhgwEisQqWtxQZAKgCI7YHYAYeyA0B8EIg33PPuvUAVBwAtTgBS+UBsQKLnQA6YCHTIArIcALRYAUjNx+NbYgEoVBKBDnlAtAOAlgdALRegUlR/gDpiA0EHQIN8Po3SXCJ6lDBi8fl6Gif8QOSQYESL8/NUDHZ80WEISxNMSBLz6WA5A9QOeBQzIcW7Ax3LHweonfAQyKeFLZp8Ugz5qm64pMF2MkJLuPO0sHyZeSaYbbi7FpcyQyZo8Uozy6NOTsenNIAJWrbTzPLrn57hU27PRM3ER6Ll4MTINICWM6CXA3S3nKADzIWVGWQ4hWhmOUEHgAzebFMItoQWlhN0QNmllQx8rJxgS9AdQQ3LYQ44gEty7ZPTWB1BLctBdjMLRlsp4suKIMOffn/P4CNlwOAjacDw5tcXhokGMdSwHAQWEl0UB8uYMnTphYPZn35/p4bl4KKYEVobniem0ekqrgN0iAnDxNu7qGH5BWCbwJAFyplITDNs98srYEwl0IjeItpPxzbBAaDvHdGzYSK0uURr8AFqF2o5AG2jJdLBASh9BJSCCNpaTaSx5RsGd8dkUHTNBkXnlF7d8wEHAAEGAD3j036LMYEcAAAAAElFTkSuQmCC');} "
+ ".imgNotavailable {width:32px; height:34px; background-image:url('data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAACAAAAAiCAYAAAA+stv/AAAAGXRFWHRTb2Z0d2FyZQBBZG9iZSBJbWFnZVJlYWR5ccllPAAAAbhJREFUeNrMVzFuwzAMlA09IE/oE9KlQKe46AfcpUC2eOmafqE/aNYuyVagS/SDJlOALvET+oT8oCVdqpBlyZFkOTYBQg4i6k4kRVGMDSyJ68Sf56cpDDnoDDSzTNuB7kFF8vpWRiEAwAsYlqBTz80hgRUQ2QQRAOArGNYtu3UV9EoBRL6dCQB4TuCTSKE+EQlxlgC5fN1TzhV6SBLDzrc9J/6D6olEi/kxotvbwnEtcyJV/mjGPH/801Ax20/UEKdK3M3ZPrtnbL7wB0cbtDVLRpj/Hlgap4kPxr4OjN3c+pHAuWiDtriGWSrMhCrc0XnB9w2LNhdygVN5bRe5EC6s/u4GXmUJp9rOOpPwB68yjHuVWhuJMPAqGbl3dusk5Lc/eCU86HzrJALB9UI0iIR5QI25y+mISsCWcIEkODUMWSdw1zphaFY49XBZMHg3EntMQtEZXCXhd3eIlLrXMlJt9yFRIrY8hivrfR5SZFQS9n7iRe+IPhu5II3tV+r5hsRsv4Pd3+nHsGi0ZKHA7fYnwqpXQurRigsUv9oboVaKqVstegYX436YjOJpNorH6aWe54PLrwADAOMe1N+hqrF5AAAAAElFTkSuQmCC');} "
+ ".imgUnknown {width:32px; height:32px; background-image:url('data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAYAAABzenr0AAAACXBIWXMAAA7EAAAOxAGVKw4bAAABYUlEQVR4Xr2Vv0ozURDFzx7XwgtCsLTRh7D1TSySJpXvkFj4CDZpsoVvYGMZtLWxsbcWJBBc/P99zJKBTbPLnYM5cGG4cDP7+93ZTYFA6roeAphjM6OUUoXMELFMOvaywiD98c7yGntPqVlW215jJjOM0u++XMLiddQCo/TF1zM8VkctUKSXLVCkly1Qo9ctUKPXLVCj1y0wPPkn7RW3QI1et0Dt7vVZoEavW2Av/eqmTZ9lwc72WWAfffl6hWDsbK8FdtGzvgff7hCNnbXf6LJA7e71WaBGr1ugRq9boEavWyij9P8e8i18HN16j8r3qdHrFhi9+4uZ/xFZHZ8FRuiXK2DqTWF13AK1ydffCEbufrAPTMfweB2yUDo93x+Rk8m4WaFYr9902lgggIVV3wfn+Bmc4a9jPazXOgumlEb+Xn4eznoeQm9uPdaprHfR+g7MAQyxhXjzje+Am9hmc8t/mXURjlgDeZUAAAAASUVORK5CYII=');}"
+ "</style>";
        private const string HtmlStringEnd = "</body></html>";

        /// <summary>
        /// Table markup is appended here during the loop and wrapped with the fixed head and tail
        /// on return.
        /// </summary>
        private string _htmlContentString = "";

        public string GenerateHtmlPageFromResult(BackendServerGroup[] result)
        {
            // No groups yields an empty string rather than a page with an empty table; a null
            // array makes Any throw ArgumentNullException.
            if (!result.Any())
            {
                return string.Empty;
            }

            _htmlContentString += "<table class=\"tg\" width=\"100%\">";
            _htmlContentString += "<tr>" +
                                  "<th>" + Resource.TableHeaderServer + "</th>" +
                                  "<th>" + Resource.TableHeaderInformation + "</th>" +
                                  "<th>" + Resource.TableHeaderURL + "</th>" +
                                  "<th>" + Resource.TableHeaderPort + "</th>" +
                                  "<th>" + Resource.TableHeaderStatus + "</th>" +
                "</tr>";

            bool isDarkRow = false;
            foreach (var serverGroup in result)
            {
                // The shade is chosen once per group, not per row, so all rows of a group look
                // alike: the first group is brighter, the second darker, and so on.
                var style = isDarkRow ? "darker" : "brighter";
                isDarkRow = !isDarkRow;

                var isFirstLineOfRows = true;
                // Example: a group with three URLs writes name and information once with rowspan 3
                // in its first row, and its next two rows hold only URL, port and status cells.
                var rowSpanNumber = serverGroup.BackendServerUrls.Length;
                // A group with no URLs writes no row but still flips the shade for the next group.
                foreach (var backendServerUrl in serverGroup.BackendServerUrls)
                {
                    _htmlContentString += "<tr>";

                    if (isFirstLineOfRows)
                    {
                        // The status cell uses the shade name plus "2", such as brighter2, which
                        // is the same shade with centered text.
                        _htmlContentString += "<td class=\"" + style + "\" rowspan=\"" + rowSpanNumber + "\">" + serverGroup.Name + "</td>" +
                                              "<td class=\"" + style + "\" rowspan=\"" + rowSpanNumber + "\">" + serverGroup.Information + "</td>" +
                                              "<td class=\"" + style + "\">" + backendServerUrl.BestUrl + "</td>" +
                                              "<td class=\"" + style + "\">" + backendServerUrl.Port + "</td>" +
                                              "<td class=\"" + style + "2\">" + GetImageSourceFromServerStatus(backendServerUrl.ServerStatus) + "</td>";
                    }
                    else
                    {
                        // Later rows leave out the two spanned cells, so they have three cells
                        // instead of five.
                        _htmlContentString += "<td class=\"" + style + "\">" + backendServerUrl.BestUrl + "</td>" +
                                              "<td class=\"" + style + "\">" + backendServerUrl.Port + "</td>" +
                                              "<td class=\"" + style + "2\">" + GetImageSourceFromServerStatus(backendServerUrl.ServerStatus) + "</td>";
                    }

                    _htmlContentString += "</tr>";
                    isFirstLineOfRows = false;
                }
            }

            _htmlContentString += "</table>";

            return HtmlStringBegin + _htmlContentString + HtmlStringEnd;
        }

        private static string GetImageSourceFromServerStatus(BackendServerStatus serverStatus)
        {
            // Available and NotAvailable get their own icons; any other status, such as Unknown or
            // Checking from a check that did not store a result, shows the unknown icon.
            switch (serverStatus)
            {
                case BackendServerStatus.NotAvailable:
                    return "<div class=\"imgNotavailable\" />";

                case BackendServerStatus.Available:
                    return "<div class=\"imgAvailable\" />";

                default:
                    return "<div class=\"imgUnknown\" />";
            }
        }
    }
}
