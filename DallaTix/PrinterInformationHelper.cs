/*
 * Reads printer details from a SystemInfo for display, returning empty text when no SystemInfo was
 * supplied. Every property reads one entry through the SystemInfo indexer and catches the
 * NullReferenceException that a null source raises. PrinterStatus also normalizes the status text
 * to English or to zh-CN wording. The choice follows the current thread's UI culture, which
 * App.ChangeCulture sets.
 */
using System;
using System.Threading;
using DallaTix.Properties;

namespace DallaTix
{
    class PrinterInformationHelper
    {
        /// <summary>
        /// May be null; each property handles that case rather than the constructor.
        /// </summary>
        private SystemInfo _printerInformation;

        public string FWVersion
        {

            get
            {
                try
                {
                    // Entries absent from the source text hold an empty string in SystemInfo, so
                    // this returns empty rather than throwing.
                    return _printerInformation[SystemInfoType.FirmwareVersion];
                }
                catch (NullReferenceException)
                {
                    // Reached when no SystemInfo was given.
                    return string.Empty;
                }
            }
        }

        public string SerialNumber
        {

            get
            {
                try
                {
                    return _printerInformation[SystemInfoType.SerialNumber];
                }
                catch (NullReferenceException)
                {
                    return string.Empty;
                }
            }


        }

        public string PartNumber
        {

            get
            {
                try
                {
                    return _printerInformation[SystemInfoType.PartNumber];
                }
                catch (NullReferenceException)
                {
                    return string.Empty;
                }
            }
        }

        public string MACAddress
        {

            get
            {
                try
                {
                    return _printerInformation[SystemInfoType.EthernetMACAddress];
                }
                catch (NullReferenceException)
                {
                    return string.Empty;
                }
            }



        }

        public string Mileage
        {
            get
            {
                try
                {
                    return _printerInformation[SystemInfoType.PrinterMileage];
                }
                catch (NullReferenceException)
                {
                    return string.Empty;
                }
            }                
        }

        /// <summary>
        /// The text is built on each read, so a culture change takes effect on the next access.
        /// </summary>
        public string PrinterStatus
        {
            get
            {
                string translatedPrintStatus;
                try
                {
                    // The status may arrive in either language; each case lists both forms, so the
                    // same status maps to one output whichever language the printer reports.
                    string originalPrinterStatus = _printerInformation[SystemInfoType.PrinterStatus];

                    // Only the exact culture name "zh-CN" picks Chinese output; any other culture,
                    // including other zh cultures, gets English.
                    if (Thread.CurrentThread.CurrentUICulture.Name.Equals("zh-CN"))
                    {        
                        switch (originalPrinterStatus)
                        {
                            case "Ready":
                            case "就绪":
                                translatedPrintStatus = "就绪";
                                break;
                            case "Printhead Lifted":
                            case "打印头已抬起":
                                translatedPrintStatus = "打印头已抬起";
                                break;

                            case "Out of Media":
                            case "介质已用尽":
                                translatedPrintStatus = "介质已用尽";
                                break;
                            case "Not Found Next Label":
                            case "未找到下一张介质":
                                translatedPrintStatus = "未找到下一张介质";
                                break;
                            case "Printhead Too Hot":
                            case "打印头太热 ":
                                translatedPrintStatus = "打印头太热 ";
                                break;
                            default:
                                // An empty or unrecognized status, such as one missing from the
                                // printer's reply, gives the localized UNKNOWN_ERROR resource
                                // text.
                                translatedPrintStatus = Resources.UNKNOWN_ERROR;
                                break;
                        }
                    }
                    else
                    {                        
                        switch (originalPrinterStatus)
                        {
                            case "Ready":
                            case "就绪":
                                // For example, under en-US a reported "就绪" is returned as "Ready".
                                translatedPrintStatus = "Ready";
                                break;
                            case "Printhead Lifted":
                            case "打印头已抬起":
                                translatedPrintStatus = "Printhead Lifted";
                                break;

                            case "Out of Media":
                            case "介质已用尽":
                                translatedPrintStatus = "Out of Media";
                                break;
                            case "Not Found Next Label":
                            case "未找到下一张介质":
                                translatedPrintStatus = "Not Found Next Label";
                                break;
                            case "Printhead Too Hot":
                            case "打印头太热 ":
                                translatedPrintStatus = "Printhead Too Hot";
                                break;
                            default:
                                translatedPrintStatus = Resources.UNKNOWN_ERROR;
                                break;
                        }
                    }                   
                }
                catch (NullReferenceException)
                {
                    // A null SystemInfo gives empty text here, unlike an unknown status, which
                    // gives UNKNOWN_ERROR.
                    translatedPrintStatus = string.Empty;
                }

                return translatedPrintStatus;
            }
        }

        public PrinterInformationHelper(SystemInfo printerInformation)
        {
            // There is no null check here; a null source makes every property return empty text.
            _printerInformation = printerInformation;
        }
    }
}
