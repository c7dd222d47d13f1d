using System;

namespace DallaTix.Font
{
    /// <summary>
    /// Store the font information of specific font
    /// </summary>
    public class FontInformation
    {
        /// <summary>
        /// Display name; ToString returns it, so list boxes show it.
        /// </summary>
        public String Name
        {
            get;
            set;
        }

        /// <summary>
        /// Path of the font file on disk; it is passed on when the font is installed on the
        /// printer.
        /// </summary>
        public String FilePath
        {
            get;
            set;
        }

        public override String ToString()
        {
            return Name;
        }
    }
}
