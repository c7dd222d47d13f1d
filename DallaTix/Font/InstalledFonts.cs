using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DallaTix.Font
{
    /// <summary>
    /// The TrueType font files of the Windows fonts folder; a machine without that folder has none.
    /// </summary>
    class InstalledFonts : IEnumerable<FontInformation>
    {
        private FontInformation[] _fonts;

        public InstalledFonts()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                // An empty array rather than null, so enumerating works the same on a machine with
                // no fonts folder.
                this._fonts = new FontInformation[0];
                return;
            }

            // Only .ttf files directly in the folder are listed, and each name is the file name
            // without its extension.
            this._fonts = Directory.GetFiles(folder, "*.ttf")
                .Select(path => new FontInformation() { Name = Path.GetFileNameWithoutExtension(path), FilePath = path })
                .ToArray();
        }

        public IEnumerator<FontInformation> GetEnumerator()
        {
            return new FontEnumator(this._fonts);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
