namespace GameFontMaker
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;


    /// <summary>
    /// Holds the rendered bitmaps, per-character layout records and font metrics for one generation
    /// run, with the metrics and layout records in native memory.
    /// </summary>
    class COutputData : IDisposable
    {
        public System.Drawing.Font Font;
        public unsafe tagTEXTMETRICW* TextMetrics;
        public int BitmapSizeX;
        public int BitmapSizeY;
        public int Margin;
        public int Gutter;
        public float ScaleX;
        public float ScaleY;
        public bool AllowCharacterReorder;

        public int FirstChar = 0;
        /// <summary>
        /// LastChar below FirstChar marks an empty character range.
        /// </summary>
        public int LastChar = -1;
        public int FilledBitmapCount = 0;
        public int MaxCharBitmapSizeX;
        public int MaxCharBitmapSizeY;

        public readonly System.Collections.Generic.List<System.Drawing.Bitmap> Bitmaps = new System.Collections.Generic.List<System.Drawing.Bitmap>();
        unsafe SCharInfo* CharInfoList = null;

        public unsafe COutputData()
        {
            CharInfoList = null;
            FilledBitmapCount = 0;
            // The metrics block is allocated once here and freed only by Finalize.
            TextMetrics = (tagTEXTMETRICW*)C.@new((uint)sizeof(tagTEXTMETRICW));
        }

        void Finalize()
        {
            Clear();
            // Clear runs first because it resets the character range as well as freeing the layout
            // records.
            unsafe { C.delete(TextMetrics); }
        }

        public void Dispose()
        {
            unsafe { Dispose(true); }
            System.GC.SuppressFinalize(this);
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            if (disposing)
            {
                Finalize();
            }
        }

        public unsafe void Clear()
        {
            Bitmaps.Clear();
            // Nulling after delete stops a second Clear from freeing the same block again.
            C.delete(CharInfoList); CharInfoList = null;
            FirstChar = 0;
            LastChar = -1;
        }

        // Zero-based from the beginning of bitmap list - already accounts for FirstChar
        public unsafe SCharInfo* CharInfo(int CharIndex)
        {
            // Does no bounds check, so the index must lie between FirstChar and LastChar.
            return ((SCharInfo*)(CharInfoList + (CharIndex - FirstChar)));
        }
    }
}
