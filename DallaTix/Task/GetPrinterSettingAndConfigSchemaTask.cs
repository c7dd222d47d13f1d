/*
 * Printer task that reads both the current settings and the configuration schema in one session.
 * Work connects, switches the printer to the simplified Chinese localization, fetches settings,
 * builds the schema from them and stores both as a two-element object array in Result,
 * disconnecting even if a step throws.
 */
using DallaTix.PrinterOperator;
using DallaTix.Properties;
namespace DallaTix.Task
{
    internal class GetPrinterSettingAndConfigSchemaTask : GetPrinterSettingTask
    {
        #region Public Methods (2)

        public GetPrinterSettingAndConfigSchemaTask(IDevice device)
            : base(device)
        {
        }

        public override void Work()
        {
            try
            {
                ConnectPrinter();
                SetLocalization(SIMPLE_CHINESE_LANGUAGE);
                SettingsInfo printerSetting = GetPrinterSetting();
                ConfigSchema configSchema = GetConfigSchema(printerSetting);
                Result = new object[] { printerSetting, configSchema };
            }
            finally
            {
                DisconnectPrinter();
            }
        }

        #endregion Public Methods

        #region Protected Methods (1)

        /// <summary>
        /// The reply must pass VerifyResponseStatus and carry non-empty Data, or an exception is
        /// thrown; the settings are attached to the schema before its text is parsed.
        /// </summary>
        protected ConfigSchema GetConfigSchema(SettingsInfo printerSetting)
        {
            string response = PrinterAccessor.ExecuteCommand("<DevInfo Action=\"GetConfigSchema\"></DevInfo>\n", "<DevInfo Action=\"GetConfigSchema\" Status=\"OK\">.+</DevInfo>");
            ResponsePackage schema = new ResponsePackage(response);
            VerifyResponseStatus(schema);
            string schemaContent = schema.Data;
            if (string.IsNullOrEmpty(schemaContent))
            {
                throw new PrinterResponseException("Empty schema settings");
            }

            ConfigSchema result = new ConfigSchema();
            result.SetSettingInfo(printerSetting);
            result.Parse(schemaContent);

            return result;
        }

        #endregion Protected Methods
    }
}
