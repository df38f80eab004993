/*
 * Builds atlases straight through COutputData, with the settings the main window passes, and
 * checks how the cells are laid out: inside the margins, a gutter apart, sized to their glyphs,
 * spread over a fixed or automatic number of bitmaps, ordered by width or by code, and shared
 * between characters that draw alike. Build fixes the scale at 1, so cell sizes come from the font
 * alone. Cells reads the placed cells back as pointers into the atlas's own SCharInfo table. The
 * last test hashes strings through Module1's MD5 routines and compares the hex digests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using GameFontMaker;
using Xunit;

/// <summary>
/// The rules the atlas rests on, through COutputData as the main window sets it up.
/// </summary>
public unsafe class AtlasTests
{
    /// <summary>
    /// A count of 0 makes as many bitmaps as the characters need, as the fixed-count test checks,
    /// and any other count makes exactly that many bitmaps.
    /// </summary>
    static COutputData Build(int first, int last, int size, int margin, int gutter, int count, bool reorder = true)
    {
        COutputData atlas = new COutputData();
        atlas.SetFont(new Font("DejaVu Sans", 12));
        atlas.BitmapSizeX = size;
        atlas.BitmapSizeY = size;
        atlas.Margin = margin;
        atlas.Gutter = gutter;
        atlas.ScaleX = 1;
        atlas.ScaleY = 1;
        atlas.AllowCharacterReorder = reorder;
        atlas.Create(first, last, count);
        return atlas;
    }

    /// <summary>
    /// The cells of the characters that have one of their own, in the order they were placed.
    /// </summary>
    static List<IntPtr> Cells(COutputData atlas)
    {
        List<IntPtr> cells = new List<IntPtr>();
        // A character owns its cell when SharedCharCode is its own code, and a negative
        // BitmapIndex marks one that fit in no bitmap; neither a sharing character nor an unplaced
        // one is kept.
        for (int c = atlas.FirstChar; c <= atlas.LastChar; c++)
            if (atlas.CharInfo(c)->SharedCharCode == c && atlas.CharInfo(c)->BitmapIndex >= 0)
                cells.Add((IntPtr)atlas.CharInfo(c));
        // Sorting by bitmap, then Top, then Left reads the cells row by row, left to right, which
        // the gutter and order tests below take as the placing order.
        return cells.OrderBy(p => ((SCharInfo*)p)->BitmapIndex).ThenBy(p => ((SCharInfo*)p)->Top).ThenBy(p => ((SCharInfo*)p)->Left).ToList();
    }

    /// <summary>
    /// grow widens and heightens the rectangle on its right and bottom only, so Rect(a, 3)
    /// overlapping Rect(b) means b starts less than a 3-pixel gutter past a; testing every ordered
    /// pair covers both sides.
    /// </summary>
    static Rectangle Rect(IntPtr p, int grow = 0)
    {
        SCharInfo* c = (SCharInfo*)p;
        return new Rectangle(c->Left, c->Top, c->Width + grow, c->Height + grow);
    }

    static Rectangle Ink(IntPtr p)
    {
        SCharInfo* c = (SCharInfo*)p;
        // Min with 0 lets only a negative A width move the left edge, and Floor rounds outward: A
        // = -1.5 gives -2, so the ink box starts two pixels left of the cell.
        int left = (int)Math.Floor(Math.Min(0, c->ABCWidths.abcfA));
        return Rectangle.FromLTRB(c->Left + left, c->Top, c->Left + c->Width, c->Top + c->Height);
    }

    [Fact]
    public void CellsStayInsideTheMarginsGutterApartWithTheirGlyphs()
    {
        COutputData atlas = Build(32, 255, 128, 5, 3, 0);
        List<IntPtr> cells = Cells(atlas);
        // A margin of 5 on a 128-pixel bitmap leaves 5..123 on each axis, and Rectangle.Contains
        // needs the whole cell inside it.
        Rectangle inside = Rectangle.FromLTRB(5, 5, 123, 123);
        foreach (IntPtr a in cells)
        {
            Assert.True(inside.Contains(Rect(a)));
            foreach (IntPtr b in cells)
                if (a != b && ((SCharInfo*)a)->BitmapIndex == ((SCharInfo*)b)->BitmapIndex)
                    Assert.False(Rect(a, 3).IntersectsWith(Rect(b)));
        }
        SCharInfo* first = (SCharInfo*)cells[0];
        SCharInfo* second = (SCharInfo*)cells[1];
        Assert.Equal(5, first->Left);
        // The first cell sits right on the left margin, and the next starts one 3-pixel gutter
        // after its right edge.
        Assert.Equal(first->Left + first->Width + 3, second->Left);

        // Lit pixels lie in their cells, but for ink left of the pen (a negative A, as J's).
        for (int b = 0; b < atlas.Bitmaps.Count; b++)
            for (int y = 0; y < 128; y++)
                for (int x = 0; x < 128; x++)
                    if (atlas.Bitmaps[b].GetPixel(x, y).G > 128)
                        Assert.Contains(cells, c => ((SCharInfo*)c)->BitmapIndex == b && Ink(c).Contains(x, y));
    }

    [Fact]
    public void AFixedCountMakesThatManyBitmapsAndAutoAsManyAsNeeded()
    {
        // At 64 by 64 pixels, two bitmaps cannot hold 32..255 at 12 points, so the last code stays
        // unplaced with BitmapIndex -1 while both bitmaps count as filled.
        COutputData fixedCount = Build(32, 255, 64, 0, 2, 2);
        Assert.Equal(2, fixedCount.Bitmaps.Count);
        Assert.Equal(2, fixedCount.FilledBitmapCount);
        Assert.Equal(-1, fixedCount.CharInfo(255)->BitmapIndex);

        COutputData auto = Build(32, 255, 64, 0, 2, 0);
        Assert.True(auto.Bitmaps.Count > 2);
        Assert.Equal(auto.Bitmaps.Count, auto.FilledBitmapCount);
        for (int c = 32; c <= 255; c++)
            Assert.InRange(auto.CharInfo(c)->BitmapIndex, 0, auto.Bitmaps.Count - 1);

        // Cells that fit nowhere are left out, and Auto still makes one bitmap.
        COutputData tooSmall = Build(65, 70, 8, 0, 2, 0);
        // An 8-pixel bitmap is smaller than any 12-point cell, so no character is placed and no
        // bitmap counts as filled.
        Assert.Single(tooSmall.Bitmaps);
        Assert.Equal(0, tooSmall.FilledBitmapCount);
        Assert.Equal(-1, tooSmall.CharInfo(65)->BitmapIndex);

        // A second Dispose frees no native block again.
        tooSmall.Dispose();
        tooSmall.Dispose();
    }

    [Fact]
    public void ReorderPlacesTheWidestFirstElseTheCodesInOrder()
    {
        COutputData reordered = Build(32, 126, 256, 0, 2, 0, true);
        List<IntPtr> cells = Cells(reordered);
        // With reordering, cells are placed from the widest down, so the first is as wide as
        // MaxCharBitmapSizeX and widths never grow along the order.
        Assert.Equal(reordered.MaxCharBitmapSizeX, ((SCharInfo*)cells[0])->Width);
        for (int i = 1; i < cells.Count; i++)
            Assert.True(((SCharInfo*)cells[i - 1])->Width >= ((SCharInfo*)cells[i])->Width);

        COutputData inOrder = Build(32, 126, 256, 0, 2, 0, false);
        cells = Cells(inOrder);
        // Without reordering, the codes come out strictly rising, so placement follows the range.
        for (int i = 1; i < cells.Count; i++)
            Assert.True(((SCharInfo*)cells[i - 1])->CharCode < ((SCharInfo*)cells[i])->CharCode);
    }

    [Fact]
    public void CharactersThatDrawTheSameShareOneCell()
    {
        // DejaVu Sans has no 0x7F..0x9F: they draw as its default character, the space.
        COutputData atlas = Build(32, 0xA0, 256, 0, 2, 0);
        SCharInfo* space = atlas.CharInfo(32);
        for (int c = 0x7F; c <= 0x9F; c++)
        {
            Assert.Equal(32, atlas.CharInfo(c)->SharedCharCode);
            Assert.Equal(space->Left, atlas.CharInfo(c)->Left);
            Assert.Equal(space->Top, atlas.CharInfo(c)->Top);
        }
        // Letters draw distinct glyphs, so each keeps its own code and a cell apart from the
        // space's.
        Assert.Equal(65, atlas.CharInfo(65)->SharedCharCode);
        Assert.NotEqual(space->Left, atlas.CharInfo(65)->Left);
        Assert.Equal(66, atlas.CharInfo(66)->SharedCharCode);
    }

    [Fact]
    public void Md5MatchesKnownDigests()
    {
        Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", Md5(""));
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5("abc"));
        Assert.Equal("8215ef0796a20bcaaae116d3876c664a", Md5("abcdbcdecdefdefgefghfghighijhijkijkljklmklmnlmnomnopnopq"));
        Assert.Equal("57edf4a22be3c955ac49da2e2107b67a", Md5(string.Concat(Enumerable.Repeat("1234567890", 8))));
    }

    static string Md5(string text)
    {
        // The appended zero byte keeps the array non-empty, so fixed yields a usable pointer even
        // for the empty string; the lengths passed below come from text.Length, so that byte is
        // never hashed.
        byte[] data = Encoding.ASCII.GetBytes(text + "\0");
        byte* digest = stackalloc byte[16];
        cvs_MD5Context context;
        fixed (byte* p = data)
        {
            Module1.cvs_MD5Init(&context);
            // In two parts, so that a block is filled across calls.
            Module1.cvs_MD5Update(&context, p, (uint)text.Length / 2);
            // The second part starts where the first stopped: for the 80-character input that is
            // 40 bytes, then 40, so the first 64-byte block is completed only by the second call.
            Module1.cvs_MD5Update(&context, p + text.Length / 2, (uint)(text.Length - text.Length / 2));
        }
        // Final writes the 16-byte digest, which is printed as lowercase hex, two digits per byte.
        Module1.cvs_MD5Final(digest, &context);
        StringBuilder hex = new StringBuilder();
        for (int i = 0; i < 16; i++)
            hex.Append(digest[i].ToString("x2"));
        return hex.ToString();
    }
}
