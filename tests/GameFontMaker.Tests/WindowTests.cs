/*
 * Opens the real main window through FormDriver, changes its controls as a user would, and checks
 * what the handlers leave in the preview, the bitmap view, the cached atlas and the saved files.
 * Setting a control value is enough for CachedOutput to reflect it, and the tests then read that
 * atlas directly. Modal message boxes and file dialogs are answered from a timer by Answering.
 * File output goes to a fresh temporary folder from NewFolder, so only the test's own files are
 * there.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GameFontMaker;
using Xunit;
using static FormDriver;

/// <summary>
/// One test for each thing the program does, through its windows as they join its parts.
/// </summary>
public class WindowTests
{
    [Fact]
    public void BasicPreviewFollowsFontSizeAndBold()
    {
        using (GameFontMakerForm form = Open(12))
        {
            // More than one installed font is listed, and the preview takes the selected name and
            // size, with its text starting with the font name on a line of its own.
            Assert.True(Get<ListBox>(form, "FontListBox").Items.Count > 1);
            Label preview = Get<Label>(form, "PreviewTextLabel");
            Assert.Equal("DejaVu Sans", preview.Font.Name);
            Assert.Equal(12f, preview.Font.Size);
            Assert.StartsWith("DejaVu Sans\n", preview.Text);

            // Checking bold alone updates the preview font; the preview text is shown if the
            // assertion fails.
            Get<CheckBox>(form, "FontBoldCheck").CheckState = CheckState.Checked;
            Assert.True(preview.Font.Bold, preview.Text);

            // With no font selected, the preview shows an error in the form's own
            // BasicPreviewErrorFont instance.
            Get<ListBox>(form, "FontListBox").SelectedIndex = -1;
            Assert.Equal("ERROR: No font selected", preview.Text);
            Assert.Same(Get<Font>(form, "BasicPreviewErrorFont"), preview.Font);
        }
    }

    [Fact]
    public unsafe void BitmapTabShowsTheAtlasAtItsZoom()
    {
        using (GameFontMakerForm form = Open(12))
        {
            // Turning Auto off makes BitmapCountUpDown the exact count, 2 here.
            Get<CheckBox>(form, "BitmapCountAutoCheck").CheckState = CheckState.Unchecked;
            Get<NumericUpDown>(form, "BitmapCountUpDown").Value = 2;
            // Scale Y at 150 makes cells 1.5 times as tall, and a zoom of 200 doubles the view, so
            // the 512-pixel view shows a bitmap 256 pixels square.
            Get<NumericUpDown>(form, "ScaleNumericUpDownY").Value = 150;
            Get<NumericUpDown>(form, "BitmapPreviewZoomUpDown").Value = 200;
            Get<NumericUpDown>(form, "BitmapIndexUpDown").Value = 1;
            Label view = Get<Label>(form, "BitmapPreviewDummyLabel");
            Assert.Equal(new Size(512, 512), view.Size);

            using (Bitmap shown = new Bitmap(512, 512))
            {
                // DrawToBitmap captures the view as drawn, so the zoomed copy can be checked
                // against the atlas pixel for pixel.
                view.DrawToBitmap(shown, new Rectangle(0, 0, 512, 512));
                COutputData atlas = Get<COutputData>(form, "CachedOutput");
                Assert.Equal(2, atlas.Bitmaps.Count);
                Assert.Equal(1, Get<NumericUpDown>(form, "BitmapIndexUpDown").Maximum);
                // Bitmap 1 holds the narrowest characters, drawn twice their size.
                SCharInfo* dot = atlas.CharInfo('.');
                Assert.Equal(1, dot->BitmapIndex);
                // With scale Y at 1.5, a cell is the font's ascent plus descent times 1.5, rounded
                // up: a sum of 19 would give 28.5, so 29.
                Assert.Equal((int)Math.Ceiling((atlas.TextMetrics->tmAscent + atlas.TextMetrics->tmDescent) * 1.5), dot->Height);
                Assert.True(Lit(atlas.Bitmaps[1], new Rectangle(dot->Left, dot->Top, dot->Width, dot->Height)));
                // In the zoomed view every coordinate and size doubles, so the dot's ink is looked
                // for at twice its atlas position.
                Assert.True(Lit(shown, new Rectangle(dot->Left * 2, dot->Top * 2, dot->Width * 2, dot->Height * 2)));
            }
        }
    }

    [Fact]
    public unsafe void AutoRangeWarnsOnceAndTakesTheFontsRange()
    {
        using (GameFontMakerForm form = Open(12))
        {
            CheckBox auto = Get<CheckBox>(form, "CharacterRangeAutoCheckBox");
            // Turning Auto on opens a single Warning box, which is closed, and the atlas is
            // rebuilt over the font's own range.
            Assert.Equal(new[] { "Warning" }, Answering(() => auto.CheckState = CheckState.Checked, Close));

            COutputData atlas = Get<COutputData>(form, "CachedOutput");
            Assert.Equal(32, atlas.FirstChar);
            Assert.Equal(33, Get<NumericUpDown>(form, "FirstCharacterUpDown").Value);
            Assert.Equal(atlas.LastChar, Get<NumericUpDown>(form, "LastCharacterUpDown").Value);
            // DejaVu Sans reaches past 0xFFFF, and the blank characters at the end are trimmed.
            Assert.InRange(atlas.LastChar, 0xFF00, 0xFFFE);
            Assert.NotEqual(atlas.FirstChar, atlas.CharInfo(atlas.LastChar)->SharedCharCode);

            auto.CheckState = CheckState.Unchecked;
            // Turning Auto off and on again opens no box, so the warning is given only once per
            // window.
            Assert.Empty(Answering(() => auto.CheckState = CheckState.Checked, Close));
        }
    }

    [Fact]
    public void SaveBitmapsWritesEachBitmapTinted()
    {
        string dir = NewFolder();
        using (GameFontMakerForm form = Open(12))
        {
            Get<CheckBox>(form, "BitmapCountAutoCheck").CheckState = CheckState.Unchecked;
            Get<NumericUpDown>(form, "BitmapCountUpDown").Value = 2;
            Get<NumericUpDown>(form, "ForeColorGreenNumericUpDown").Value = 0;
            Get<NumericUpDown>(form, "BackColorRedNumericUpDown").Value = 0;
            // Saving as font.bmp writes one file per bitmap, with the bitmap's index placed before
            // the extension.
            Answering(() => Click(form, "SaveBitmapsButton_Click"), SaveAs(Path.Combine(dir, "font.bmp")));
        }
        Assert.Equal(new[] { "font0.bmp", "font1.bmp" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n));
        // 32-bit pixels, BGRA: glyphs in the opaque fore colour (magenta) on the back colour,
        // whose alpha is 0.
        byte[] bmp = File.ReadAllBytes(Path.Combine(dir, "font0.bmp"));
        // In a BMP file, bytes 10..13 give the offset of the pixel data and bytes 28..29 give the
        // bits per pixel.
        int offset = BitConverter.ToInt32(bmp, 10);
        Assert.Equal(32, BitConverter.ToInt16(bmp, 28));
        uint[] pixels = Enumerable.Range(0, (bmp.Length - offset) / 4).Select(i => BitConverter.ToUInt32(bmp, offset + 4 * i)).ToArray();
        // Read as a little-endian uint, the BGRA bytes FF 00 FF FF are 0xFFFF00FF: blue and red
        // full, green 0, alpha full.
        Assert.Contains(0xFFFF00FFu, pixels);
        // The top byte is alpha, and more than half the pixels are clear background.
        Assert.True(pixels.Count(p => p >> 24 == 0) > pixels.Length / 2);
    }

    [Fact]
    public void SaveDataFileRunsATextTemplate()
    {
        string dir = NewFolder();
        File.WriteAllText(Path.Combine(dir, "t.text_font_template"),
            "font ${FontName} ${LineHeight}\n#for c = FirstChar to LastChar\n${CharCode(c)} ${CharLeft(c)} ${CharU0(c)}\n#endfor\n");
        // One header line plus one line for each code from 65 to 70 makes 7.
        string[] lines = File.ReadAllLines(SaveDataFile(dir, "t.text_font_template", false));
        Assert.Equal(7, lines.Length);
        Assert.Equal("font DejaVu Sans 19", lines[0]);
        // CharCode prints 65 as a whole number, and CharU0 prints a single digit, with or without
        // a fractional part.
        Assert.Matches(@"^65 \d+ \d(\.\d+)?$", lines[1]);
        Assert.StartsWith("70 ", lines[6]);
    }

    [Fact]
    public void SaveDataFileRunsABinaryTemplate()
    {
        string dir = NewFolder();
        File.WriteAllText(Path.Combine(dir, "t.binary_font_template"),
            "#bigEndian\n${AsciiBytes(\"GF\")}${UInt16(CharCount)}\n#for c = 65 to 66\n${UInt8(c)} ${Int16(CharWidth(c))}\n#endfor\n");
        byte[] bytes = File.ReadAllBytes(SaveDataFile(dir, "t.binary_font_template", true));
        // Big-endian UInt16 of the count of six characters is 00 06, followed by code 65 as a byte
        // and the high byte of its width, 0.
        Assert.Equal(new byte[] { (byte)'G', (byte)'F', 0, 6, 65, 0 }, new ArraySegment<byte>(bytes, 0, 6));
        // Each loop pass writes three bytes, while the space and newlines write nothing, so 4 + 2
        // * 3 = 10 bytes; byte 7 starts the second pass.
        Assert.Equal(10, bytes.Length);
        Assert.Equal(66, bytes[7]);
    }

    /// <summary>
    /// Saves through the Save data file dialog over DejaVu Sans 12, 65..70, and returns the output.
    /// </summary>
    static string SaveDataFile(string dir, string template, bool binary)
    {
        string output = Path.Combine(dir, "out");
        using (GameFontMakerForm form = Open(12))
        {
            Get<NumericUpDown>(form, "LastCharacterUpDown").Value = 70;
            Get<NumericUpDown>(form, "FirstCharacterUpDown").Value = 65;
            Assert.Equal(new[] { "Saved OK" }, Answering(() =>
            {
                // The dialog is built on the window's cached atlas, and its save handler ends with
                // a Saved OK box that Close answers.
                using (OutputDataFileForm dialog = new OutputDataFileForm(Get<COutputData>(form, "CachedOutput")))
                {
                    dialog.templateFilenameTextBox.Text = Path.Combine(dir, template);
                    dialog.outputFilenameTextBox.Text = output;
                    dialog.BinaryRadio.Checked = binary;
                    dialog.TextRadio.Checked = !binary;
                    Click(dialog, "saveButton_Click");
                }
            }, Close));
        }
        return output;
    }

    public static string NewFolder()
    {
        // A GUID name gives each call its own empty folder, which the file listing in the bitmap
        // test relies on.
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static bool Lit(Bitmap bitmap, Rectangle area)
    {
        // A green value above 128 counts as lit, the same threshold AtlasTests uses for glyph
        // pixels.
        for (int y = area.Top; y < area.Bottom; y++)
            for (int x = area.Left; x < area.Right; x++)
                if (bitmap.GetPixel(x, y).G > 128)
                    return true;
        return false;
    }
}
