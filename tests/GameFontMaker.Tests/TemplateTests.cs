/*
 * Each test writes a template into a fresh folder and runs it through Module1.WriteOutputFile
 * against the one atlas the constructor builds, then compares the bytes written. WriteOutputFile
 * returns null on success and an error message otherwise, and Run turns that message into an
 * InvalidDataException so tests can check its text. The tests cover #for loops, number printing,
 * byte order in binary mode, and error messages, which carry the 1-based line they were found on.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using GameFontMaker;
using Xunit;

/// <summary>
/// The rules of the template language, through WriteOutputFile as the Save data file dialog
/// calls it, over DejaVu Sans 12, 65..70.
/// </summary>
public class TemplateTests
{
    readonly COutputData atlas = new COutputData();
    readonly string dir = WindowTests.NewFolder();

    public TemplateTests()
    {
        atlas.SetFont(new Font("DejaVu Sans", 12));
        atlas.BitmapSizeX = 256;
        atlas.BitmapSizeY = 256;
        atlas.Gutter = 2;
        atlas.ScaleX = 1;
        atlas.ScaleY = 1;
        // A count of 0 makes as many bitmaps as needed, so every code from 65 to 70 gets a cell.
        atlas.Create(65, 70, 0);
    }

    /// <summary>
    /// Runs the template and returns what it wrote, or throws its error message.
    /// </summary>
    byte[] Run(string template, bool binary = false)
    {
        // Every call reuses the same template and out names in this test's folder, overwriting the
        // previous run.
        File.WriteAllText(Path.Combine(dir, "template"), template);
        string error = Module1.WriteOutputFile(atlas, Path.Combine(dir, "template"), Path.Combine(dir, "out"), binary);
        if (error != null)
            throw new InvalidDataException(error);
        return File.ReadAllBytes(Path.Combine(dir, "out"));
    }

    string Text(string template) { return Encoding.UTF8.GetString(Run(template)); }

    [Fact]
    public void LoopsNestAndAnEmptyRangeWritesNothing()
    {
        // Loop names match regardless of case, and the inner range starts at the outer value: i=1
        // gives 11 and 12, and i=2 gives 22. The range 3 to 1 runs nothing, not even the nested
        // loop's lines, and output resumes after its #endfor.
        Assert.Equal("11\n12\n22\nend\n", Text(
            "#for i = 1 to 2\n#for J = I to 2\n${i}${j}\n#endfor\n#endfor\n" +
            "#for k = 3 to 1\nnever ${k}\n#for m = 1 to 2\nnever\n#endfor\n#endfor\nend\n"));
    }

    [Fact]
    public void NumbersPrintWholeOrWithAPointInAnyCulture()
    {
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // German uses a comma as its decimal separator, so 0.5 coming out with a point shows that
        // number formatting ignores the thread culture.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            // 0x1F is read as hex, giving 31, and the string prints without quotes; the output
            // ends in a newline even though the template's only line has none.
            Assert.Equal("0.5 12 31 x 3\n", Text("${0.5} ${Max(12, 3)} ${0x1F} ${\"x\"} ${StringLength(\"abc\")}"));
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void WideValuesFollowTheByteOrderAndNeedOne()
    {
        string values = "${Int16(0x102)}${UInt32(1)}${Float(1)}\n";
        // Little-endian, Int16(0x102) gives 02 01, UInt32(1) gives 01 00 00 00, and Float(1) is
        // 0x3F800000 stored low byte first; big-endian reverses each value. The trailing newline
        // writes nothing in binary mode.
        Assert.Equal(new byte[] { 2, 1, 1, 0, 0, 0, 0, 0, 0x80, 0x3F }, Run("#littleEndian\n" + values, true));
        Assert.Equal(new byte[] { 1, 2, 0, 0, 0, 1, 0x3F, 0x80, 0, 0 }, Run("#bigEndian\n" + values, true));
        // Single bytes need no byte order, and the space between the expressions is not written,
        // leaving just 0xFF and 65.
        Assert.Equal(new byte[] { 0xFF, 65 }, Run("${Int8(255)} ${UInt8(CharCode(65))}", true));
        Exception e = Assert.Throws<InvalidDataException>(() => Run("\n" + values, true));
        Assert.Equal("Line 2: Cannot use Int16 without first setting byte order with #littleEndian or #bigEndian", e.Message);
    }

    [Theory]
    [InlineData("ok\n${Nope}", false, "Line 2: Unknown name Nope")]
    [InlineData("${Min(1)}", false, "Line 1: Min takes 2 argument(s), not 1")]
    [InlineData("${CharLeft}", false, "Line 1: CharLeft takes 1 argument(s), not 0")]
    [InlineData("${FontName", false, "Line 1: Unclosed ${")]
    [InlineData("#bogus", false, "Line 1: Unknown directive #bogus")]
    [InlineData("${UInt8(1)}", false, "Line 1: A byte stream cannot be written in text mode")]
    [InlineData("${1}", true, "Line 1: Binary mode writes only byte streams")]
    [InlineData("#for i = 1 to 2\n${i}\n", false, "Line 3: Unexpected end of file looking for #endfor to match #for i = 1 to 2 from line 1")]
    public void ErrorsNameTheirLine(string template, bool binary, string message)
    {
        // An unclosed #for is reported at the line after the file's last, where the end of the
        // file was reached.
        Assert.Equal(message, Assert.Throws<InvalidDataException>(() => Run(template, binary)).Message);
    }

    [Fact]
    public void AFileThatCannotBeOpenedIsNamed()
    {
        string missing = Path.Combine(dir, "none", "template");
        // Open failures carry no line prefix; the folder none does not exist, so neither path can
        // be opened.
        Assert.Equal("Cannot open template file " + missing, Module1.WriteOutputFile(atlas, missing, Path.Combine(dir, "out"), false));
        File.WriteAllText(Path.Combine(dir, "template"), "x\n");
        Assert.Equal("Cannot open output file " + missing, Module1.WriteOutputFile(atlas, Path.Combine(dir, "template"), missing, false));
    }
}
