/*
 * Plain data holder for one printer file entry, with every field kept as a string; ToString
 * returns Name so lists show it.
 */
using System;

namespace DallaTix.PrinterOperator
{
    public class PrinterFile
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public string Type { get; set; }

        public string Size { get; set; }

        public string Location { get; set; }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
