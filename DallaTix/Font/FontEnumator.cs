/*
 * Steps through a FontInformation array in order. The position starts before the first element, so
 * the first MoveNext lands on index 0. Current throws when the position is outside the array.
 * Reset returns the position to its start.
 */
using System.Collections;
using System.Collections.Generic;

namespace DallaTix.Font
{
    class FontEnumator : IEnumerator<FontInformation>
    {
        private FontInformation[] _fonts;
        private int _index;

        public FontEnumator(FontInformation[] fonts)
        {
            this._fonts = fonts;
            // -1 means no element is current until MoveNext has been called once.
            this._index = -1;
        }

        public FontInformation Current
        {
            get
            {
                // For a 3-element array, Current is valid only while _index is 0, 1 or 2.
                if (this._index >= 0 && this._index < this._fonts.Length)
                {
                    return this._fonts[this._index];
                }
                throw new System.InvalidOperationException();
            }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        /// <summary>
        /// Nothing to release, because only an array reference is held.
        /// </summary>
        public void Dispose()
        {
        }

        public bool MoveNext()
        {
            // The index keeps growing on each call past the end, so MoveNext keeps returning false
            // until Reset is called.
            ++this._index;
            return this._index < this._fonts.Length;
        }

        public void Reset()
        {
            this._index = -1;
        }
    }
}
