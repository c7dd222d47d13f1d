namespace DallaTix
{
    /// <summary>
    /// Texts the printer reports, in English and in Chinese.
    /// </summary>
    static class StringConstants
    {
        /// <summary>
        /// Printer status texts, as PrinterInformationHelper spells them.
        /// </summary>
        public static class PrinterStatus
        {
            public const string READY_ENG = "Ready";
            public const string READY_CHN = "就绪";
            public const string PRINTHEAD_LIFT_ENG = "Printhead Lifted";
            public const string PRINTHEAD_LIFT_CHN = "打印头已抬起";
            public const string MEDIA_OUT_ENG = "Out of Media";
            public const string MEDIA_OUT_CHN = "介质已用尽";
            public const string NEXT_LABEL_NOT_FOUND_ENG = "Not Found Next Label";
            public const string NEXT_LABEL_NOT_FOUND_CHN = "未找到下一张介质";
            public const string PRINTHEAD_TOO_HOT_ENG = "Printhead Too Hot";
            public const string PRINTHEAD_TOO_HOT_CHN = "打印头太热 ";
        }
    }
}
