/*
 * Builds a bitmap font atlas with GDI: SetFont stores a font and reads its metrics, then Create
 * measures each character code in a range, hashes its rendered pixels and widths, and gives
 * characters that hash alike one shared cell. Create places the cells in rows across one or more
 * bitmaps and draws them white on black. Per-character layout lives in a native array read through
 * CharInfo. SetFont must run before Create, and Clear or Dispose frees the layout records.
 */
namespace GameFontMaker
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;


    class COutputData : IDisposable
    {
        public System.Drawing.Font Font;
        /// <summary>
        /// Native block owned by this object: allocated in the constructor, filled by SetFont and
        /// read by Create for ascent and descent.
        /// </summary>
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
        /// FirstChar 0 with LastChar -1 marks an empty range; Create and Clear keep these in step
        /// with CharInfoList.
        /// </summary>
        public int LastChar = -1;
        /// <summary>
        /// One past the highest bitmap index that received a cell in the last Create, or 0 when
        /// none did.
        /// </summary>
        public int FilledBitmapCount = 0;
        public int MaxCharBitmapSizeX;
        public int MaxCharBitmapSizeY;

        public readonly System.Collections.Generic.List<System.Drawing.Bitmap> Bitmaps = new System.Collections.Generic.List<System.Drawing.Bitmap>();
        /// <summary>
        /// One record per code from FirstChar to LastChar, indexed by code minus FirstChar.
        /// </summary>
        unsafe SCharInfo* CharInfoList = null;

        public unsafe COutputData()
        {
            CharInfoList = null;
            FilledBitmapCount = 0;
            // The metrics block is allocated once here and freed only by FreeNativeMemory.
            TextMetrics = (tagTEXTMETRICW*)Module1.@new((uint)sizeof(tagTEXTMETRICW));
        }

        void FreeNativeMemory()
        {
            Clear();
            // Clear runs first because it resets the character range as well as freeing the layout
            // records.
            // Nulled, as in Clear, so a second Dispose frees nothing again.
            unsafe { Module1.delete(TextMetrics); TextMetrics = null; }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            if (disposing)
            {
                FreeNativeMemory();
            }
        }

        public unsafe void Clear()
        {
            Bitmaps.Clear();
            Module1.delete(CharInfoList); CharInfoList = null;
            FirstChar = 0;
            LastChar = -1;
        }

        /// <summary>
        /// Keeps the font and fills TextMetrics with its GDI metrics.
        /// </summary>
        public unsafe void SetFont(System.Drawing.Font f)
        {
            // The font is kept for Create, which makes its own GDI font handle from it.
            Font = f;
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                IntPtr hfont = f.ToHfont();
                HDC__* hdc = BeginDraw(graphics, hfont);
                Module1.GetTextMetrics(hdc, TextMetrics);
                // The DC is released before the GDI font handle is deleted, and both before the
                // Graphics is disposed.
                graphics.ReleaseHdc((IntPtr)hdc);
                Module1.DeleteObject((void*)hfont);
            }
        }

        /// <summary>
        /// Gets the graphics' DC with the font selected, the world transform scaled by ScaleX and
        /// ScaleY, and white text drawn on a transparent background.
        /// </summary>
        unsafe HDC__* BeginDraw(Graphics graphics, IntPtr hfont)
        {
            HDC__* hdc = (HDC__*)graphics.GetHdc();
            Module1.SelectObject(hdc, (void*)hfont);
            // SetWorldTransform only takes effect in the advanced graphics mode, so the mode is
            // set first.
            Module1.SetGraphicsMode(hdc, 2); // GM_ADVANCED
            // A fresh XFORM is zeroed, so the transform is a pure scale with no shear or offset
            // until a caller sets eDx and eDy.
            tagXFORM xform = new tagXFORM();
            xform.eM11 = ScaleX;
            xform.eM22 = ScaleY;
            Module1.SetWorldTransform(hdc, &xform);
            // The caller must hand the returned DC back with ReleaseHdc before using the Graphics
            // again.
            Module1.SetTextColor(hdc, 0x00FFFFFFu);
            Module1.SetBkMode(hdc, 1); // TRANSPARENT
            return hdc;
        }

        /// <summary>
        /// Builds the atlas of the codes FirstChar..LastChar: each character's widths and hash, one
        /// cell for each group of characters that draw the same, the cells placed in rows over
        /// BitmapCount bitmaps (as many as needed when it is 0), and the bitmaps drawn.
        /// </summary>
        public unsafe void Create(int FirstChar, int LastChar, int BitmapCount)
        {
            Clear();
            this.FirstChar = FirstChar;
            this.LastChar = LastChar;
            MaxCharBitmapSizeX = 0;
            MaxCharBitmapSizeY = 0;
            FilledBitmapCount = 0;
            // Example: FirstChar 32 and LastChar 126 give 95 records.
            int count = LastChar - FirstChar + 1;
            CharInfoList = (SCharInfo*)Module1.@new((uint)(count * sizeof(SCharInfo)));
            Module1.memset(CharInfoList, 0, (uint)(count * sizeof(SCharInfo)));
            // Metrics from SetFont are unscaled, so they are scaled here. With tmAscent 12,
            // tmDescent 4 and ScaleY 1.5, height is ceil(24) = 24 and ascent is ceil(18) = 18.
            // Every character gets this same height.
            int height = (int)Module1.ceil((float)(TextMetrics->tmAscent + TextMetrics->tmDescent) * ScaleY);
            int ascent = (int)Module1.ceil((float)TextMetrics->tmAscent * ScaleY);
            IntPtr hfont = Font.ToHfont();
            // Shared by the hashing and drawing passes and deleted at the end of Create.
            HBRUSH__* black = Module1.CreateSolidBrush(0);

            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                HDC__* hdc = BeginDraw(graphics, hfont);
                for (int i = 0; i < count; i++)
                {
                    SCharInfo* p = CharInfoList + i;
                    p->CharCode = FirstChar + i;
                    Module1.GetCharABCWidthsFloatW(hdc, (uint)p->CharCode, (uint)p->CharCode, &p->ABCWidths);
                    p->AlphaBlendWidth = (int)Module1.ceil((p->ABCWidths.abcfA + p->ABCWidths.abcfB) * ScaleX);
                    // With A 1, B 6.5, C 1 and ScaleX 1, AlphaBlendWidth is ceil(7.5) = 8 and
                    // NorleRoCharWidth is ceil(8.5) = 9, so Width is 9. A negative C can make the
                    // first one larger.
                    p->NorleRoCharWidth = (int)Module1.ceil((p->ABCWidths.abcfA + p->ABCWidths.abcfB + p->ABCWidths.abcfC) * ScaleX);
                    p->Width = Math.Max(p->AlphaBlendWidth, p->NorleRoCharWidth);
                    p->Height = height;
                    p->Ascent = ascent;
                    MaxCharBitmapSizeX = Math.Max(MaxCharBitmapSizeX, p->Width);
                    MaxCharBitmapSizeY = Math.Max(MaxCharBitmapSizeY, p->Height);
                }
                graphics.ReleaseHdc((IntPtr)hdc);
            }

            // Each character alone, white on black, hashed with its widths.
            using (Bitmap scratch = new Bitmap(Math.Max(MaxCharBitmapSizeX, 1), Math.Max(height, 1)))
            using (Graphics graphics = Graphics.FromImage(scratch))
            {
                Rectangle all = new Rectangle(0, 0, scratch.Width, scratch.Height);
                tagRECT fill = new tagRECT();
                // The fill is in logical units under the scale, so dividing by the scale and
                // adding 1 covers the whole scratch. A width of 9 at ScaleX 1.5 gives 7 logical
                // units, or 10.5 pixels.
                fill.right = (int)Module1.ceil(scratch.Width / ScaleX) + 1;
                fill.bottom = (int)Module1.ceil(scratch.Height / ScaleY) + 1;
                for (int i = 0; i < count; i++)
                {
                    SCharInfo* p = CharInfoList + i;
                    char c = (char)p->CharCode;
                    // The DC is fetched again each pass because it is released before the pixels
                    // are locked and read.
                    HDC__* hdc = BeginDraw(graphics, hfont);
                    Module1.FillRect(hdc, &fill, black);
                    Module1.TextOutW(hdc, 0, 0, &c, 1);
                    graphics.ReleaseHdc((IntPtr)hdc);
                    BitmapData pixels = scratch.LockBits(all, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    cvs_MD5Context context;
                    Module1.cvs_MD5Init(&context);
                    Module1.cvs_MD5Update(&context, (byte*)pixels.Scan0, (uint)(pixels.Stride * pixels.Height));
                    // The widths go into the hash too, so glyphs with equal pixels but different
                    // widths keep separate cells.
                    Module1.cvs_MD5Update(&context, (byte*)&p->NorleRoCharWidth, 4u);
                    Module1.cvs_MD5Update(&context, (byte*)&p->AlphaBlendWidth, 4u);
                    Module1.cvs_MD5Final(p->Hash, &context);
                    scratch.UnlockBits(pixels);
                }
            }

            // Characters that draw the same are next to each other, lowest code first, and share
            // its cell.
            IntPtr[] chars = new IntPtr[count];
            for (int i = 0; i < count; i++)
                chars[i] = (IntPtr)(CharInfoList + i);
            Array.Sort(chars, (a, b) => Module1.CompareCharHash((void*)a, (void*)b));
            List<IntPtr> cells = new List<IntPtr>();
            SCharInfo* owner = null;
            foreach (IntPtr c in chars)
            {
                SCharInfo* p = (SCharInfo*)c;
                // A new cell starts whenever the hash differs from the current owner's 16-byte
                // digest. Each record, the owner included, points SharedCharCode at its owner.
                if (owner == null || Module1.memcmp(owner->Hash, p->Hash, 16u) != 0)
                {
                    owner = p;
                    cells.Add(c);
                }
                p->SharedCharCode = owner->CharCode;
            }
            // Only cell owners are ordered and placed. Characters that share a cell take its
            // position afterwards.
            if (AllowCharacterReorder)
                cells.Sort((a, b) => Module1.CompareCharSize((void*)a, (void*)b));
            else
                cells.Sort((a, b) => Module1.CompareCharCode((void*)a, (void*)b));

            // Rows from the top left, Margin in from every edge and Gutter apart; the next bitmap
            // when the next row does not fit.
            int index = 0, x = Margin, y = Margin, rowHeight = 0;
            foreach (IntPtr c in cells)
            {
                SCharInfo* p = (SCharInfo*)c;
                p->BitmapIndex = -1;
                // A cell larger than a bitmap's inner area can never fit, so it is left with
                // BitmapIndex -1.
                if (p->Width > BitmapSizeX - 2 * Margin || p->Height > BitmapSizeY - 2 * Margin)
                    continue;
                // Row wrap. With BitmapSizeX 64, Margin 2, Gutter 1 and widths of 20, cells go at
                // x 2 and 23, then 44 + 20 > 62 starts a new row.
                if (x + p->Width > BitmapSizeX - Margin)
                {
                    x = Margin;
                    y += rowHeight + Gutter;
                    rowHeight = 0;
                }
                if (y + p->Height > BitmapSizeY - Margin)
                {
                    index++;
                    x = Margin;
                    y = Margin;
                    rowHeight = 0;
                }
                // Once a fixed BitmapCount is used up, the remaining cells keep BitmapIndex -1
                // while index goes on counting.
                if (BitmapCount != 0 && index >= BitmapCount)
                    continue;
                p->Left = x;
                p->Top = y;
                p->BitmapIndex = index;
                FilledBitmapCount = index + 1;
                x += p->Width + Gutter;
                rowHeight = Math.Max(rowHeight, p->Height);
            }
            // Copies placement and size from each owner to the characters that share it. Owners
            // copy from themselves, so nothing changes for them.
            for (int i = 0; i < count; i++)
            {
                SCharInfo* p = CharInfoList + i;
                SCharInfo* shared = CharInfo(p->SharedCharCode);
                p->Left = shared->Left;
                p->Top = shared->Top;
                p->Width = shared->Width;
                p->Height = shared->Height;
                p->BitmapIndex = shared->BitmapIndex;
            }

            // With no fixed count, at least one bitmap is made even when no cell was placed.
            int bitmapCount = (BitmapCount != 0) ? BitmapCount : Math.Max(FilledBitmapCount, 1);
            for (int b = 0; b < bitmapCount; b++)
            {
                Bitmap bitmap = new Bitmap(BitmapSizeX, BitmapSizeY);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    HDC__* hdc = BeginDraw(graphics, hfont);
                    tagXFORM xform = new tagXFORM();
                    // Identity, so the black fill covers the bitmap in device pixels.
                    Module1.ModifyWorldTransform(hdc, &xform, 1); // MWT_IDENTITY
                    tagRECT fill = new tagRECT();
                    fill.right = BitmapSizeX;
                    fill.bottom = BitmapSizeY;
                    Module1.FillRect(hdc, &fill, black);
                    xform.eM11 = ScaleX;
                    xform.eM22 = ScaleY;
                    foreach (IntPtr c in cells)
                    {
                        SCharInfo* p = (SCharInfo*)c;
                        if (p->BitmapIndex != b)
                            continue;
                        char ch = (char)p->CharCode;
                        // eDx and eDy are added after the scale, so Left and Top stay in device
                        // pixels while the glyph itself is scaled.
                        xform.eDx = p->Left;
                        xform.eDy = p->Top;
                        Module1.SetWorldTransform(hdc, &xform);
                        Module1.TextOutW(hdc, 0, 0, &ch, 1);
                    }
                    graphics.ReleaseHdc((IntPtr)hdc);
                }
                // The bitmaps belong to the Bitmaps list from here on.
                Bitmaps.Add(bitmap);
            }
            Module1.DeleteObject(black);
            Module1.DeleteObject((void*)hfont);
        }

        // Zero-based from the beginning of bitmap list - already accounts for FirstChar
        public unsafe SCharInfo* CharInfo(int CharCode)
        {
            // Does no bounds check, so the code must lie between FirstChar and LastChar.
            return CharInfoList + (CharCode - FirstChar);
        }
    }
}
