/*
 * Builds bitmap font atlases from an installed font and previews them. Control events change
 * settings and invalidate a single COutputData cache. CacheOutput rebuilds that cache lazily from
 * the current control values, either when it is painted or saved, or immediately when an auto
 * option must write its results back into the controls. The WritingControls counter is raised
 * whenever code itself sets control values, and the event handlers do nothing while it is
 * non-zero, so programmatic updates do not start nested invalidations. Saving bitmaps maps each
 * cached glyph pixel's brightness onto a blend of the chosen foreground and background colors.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;

using FontFamily = System.Drawing.FontFamily;
using Font = System.Drawing.Font;
using WSize = System.Drawing.Size;

using FontFamilies = System.Collections.Generic.List<System.Drawing.FontFamily>;

using INT = System.Int32;

#endregion

namespace GameFontMaker
{
    public class GameFontMakerForm : Form
    {

        //--------------------------------------------

        #region Form Controls

        private System.Windows.Forms.Label BitmapSizeYLabel;
        private System.Windows.Forms.Label BasicPreviewTemplateLabel;
        private System.Windows.Forms.ComboBox BasicPreviewTemplateComboBox;
        private System.Windows.Forms.TabPage BasicPreviewTabPage;
        private System.Windows.Forms.Label PreviewTextLabel;
        private System.Windows.Forms.TabControl PreviewTabControl;
        private System.Windows.Forms.TabPage BitmapPreviewTabPage;
        private System.Windows.Forms.Label BitmapPreviewZoomLabel;
        private System.Windows.Forms.Label BitmapIndexLabel;
        private System.Windows.Forms.NumericUpDown BitmapPreviewZoomUpDown;
        private System.Windows.Forms.NumericUpDown BitmapIndexUpDown;
        private System.Windows.Forms.Panel BitmapPreviewPanel;
        private System.Windows.Forms.Label BitmapPreviewDummyLabel;
        private System.Windows.Forms.GroupBox PreviewGroupBox;
        private System.Windows.Forms.Button SaveDataFileButton;
        private System.Windows.Forms.Label BitmapCountLabel;
        private System.Windows.Forms.Label BitmapSizeXLabel;
        private System.Windows.Forms.NumericUpDown BitmapSizeYUpDown;
        private System.Windows.Forms.NumericUpDown BitmapSizeXUpDown;
        private System.Windows.Forms.NumericUpDown BitmapCountUpDown;
        private System.Windows.Forms.SplitContainer MainSplitContainer;
        private System.Windows.Forms.Button SaveBitmapsButton;
        private System.Windows.Forms.GroupBox CharacterRangeGroupBox;
        private System.Windows.Forms.Label FirstCharacterLabel;
        private System.Windows.Forms.NumericUpDown LastCharacterUpDown;
        private System.Windows.Forms.NumericUpDown FirstCharacterUpDown;
        private System.Windows.Forms.Label LastCharacterLabel;
        private System.Windows.Forms.CheckBox CharacterRangeAutoCheckBox;
        private System.Windows.Forms.CheckBox BitmapCountAutoCheck;
        private System.ComponentModel.Container components;
        private System.Windows.Forms.TabControl SettingsTabControl;
        private System.Windows.Forms.TabPage AppearanceTabPage;
        private System.Windows.Forms.CheckBox FontItalicCheck;
        private System.Windows.Forms.CheckBox FontBoldCheck;
        private System.Windows.Forms.NumericUpDown FontSizeUpDown;
        private System.Windows.Forms.Label FontSizeLabel;
        private System.Windows.Forms.ListBox FontListBox;
        private System.Windows.Forms.TabPage BitmapTabPage;
        private System.Windows.Forms.TabPage CharacterSetTabPage;
        private System.Windows.Forms.Label GutterLabel;
        private System.Windows.Forms.Label MarginLabel;
        private System.Windows.Forms.NumericUpDown GutterUpDown;
        private System.Windows.Forms.NumericUpDown MarginUpDown;
        private System.Windows.Forms.Label MarginDescriptionLabel;
        private System.Windows.Forms.Label GutterDescriptionLabel;
        private System.Windows.Forms.GroupBox SettingsGroupBox;
        private System.Windows.Forms.GroupBox ScaleGroupBox;
        private System.Windows.Forms.NumericUpDown ScaleNumericUpDownY;
        private System.Windows.Forms.NumericUpDown ScaleNumericUpDownX;
        private System.Windows.Forms.Label ScaleLabelY;
        private System.Windows.Forms.Label ScaleLabelX;
        private System.Windows.Forms.GroupBox ColorsGroupBox;
        private System.Windows.Forms.NumericUpDown BackColorGreenNumericUpDown;
        private System.Windows.Forms.NumericUpDown ForeColorGreenNumericUpDown;
        private System.Windows.Forms.NumericUpDown BackColorRedNumericUpDown;
        private System.Windows.Forms.Label ColorGreenLabel;
        private System.Windows.Forms.NumericUpDown ForeColorRedNumericUpDown;
        private System.Windows.Forms.Label ColorRedLabel;
        private System.Windows.Forms.NumericUpDown BackColorAlphaNumericUpDown;
        private System.Windows.Forms.NumericUpDown ForeColorAlphaNumericUpDown;
        private System.Windows.Forms.NumericUpDown BackColorBlueNumericUpDown;
        private System.Windows.Forms.NumericUpDown ForeColorBlueNumericUpDown;
        private System.Windows.Forms.Label AlphaColorLabel;
        private System.Windows.Forms.Label BlueColorLabel;
        private System.Windows.Forms.Label ColorBackLabel;
        private System.Windows.Forms.Label ColorForeLabel;
        private System.Windows.Forms.CheckBox AllowReorderCheckBox;
        private System.Windows.Forms.Label AllowReorderDescriptionLabel;

        #endregion

        //--------------------------------------------

        #region My Variables

        int                 WritingControls;
        /// <summary>
        /// Filled in the same order as FontListBox items, so a list box index is also an index into
        /// this list.
        /// </summary>
        readonly FontFamilies FontFamilies; // All of the systems fonts.
        /// <summary>
        /// Holds the selected font, its metrics and the generated bitmaps; a non-empty Bitmaps list
        /// is what marks the cache as valid.
        /// </summary>
        COutputData         CachedOutput;
        /// <summary>
        /// Makes the auto character range warning appear at most once per form instance.
        /// </summary>
        Boolean             bWarnedAboutAutoCharacterRange;
        /// <summary>
        /// The label's designer font, kept as a fallback when no font can be built; it is never
        /// disposed by the font swapping code.
        /// </summary>
        Font                BasicPreviewErrorFont;
        /// <summary>
        /// These three remember the data file dialog's last choices and the last bitmap path, so
        /// the next dialog starts from them.
        /// </summary>
        Boolean             bBinaryMode;
        String              templateFilename;
        String              outputDataFilename;
        String              outputBitmapFilename;

        #endregion

        //--------------------------------------------

        #region Singletons

        #endregion

        //--------------------------------------------

        #region Construction/Destruction

        public GameFontMakerForm()
        {
            FontFamilies = new FontFamilies();

            Boolean bConstructOk = false;
            try
            {
                // Init your data fields here...
                {
                    // Raising the counter while the designer code runs makes the wired handlers
                    // ignore the events it raises when it sets initial values.
                    ++ WritingControls;

                        InitializeComponent();

                    -- WritingControls;

                    // The cache starts empty; nothing is built until Load selects a font.
                    bWarnedAboutAutoCharacterRange = false;
                    CachedOutput                   = new COutputData();
                    bBinaryMode                    = false;
                }

                bConstructOk = true;
            }
            finally
            {
                // If anything above threw, the half-built form releases its resources before the
                // exception propagates.
                if (!bConstructOk)
                    base.Dispose(true);
            }
        }

        //--------------------------------------------

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on explicit disposal; base.Dispose runs in the
            // finally so a failure there cannot skip it.
            if (disposing)
            {
                try
                {
                    // Do any other destruction that might throw exceptions.
                    if (components != null)
                        components.Dispose();
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            else
                base.Dispose(disposing);
        }

        #endregion

        //--------------------------------------------

        #region MFC Message Map

        //--------------------------------------------

        // GameFontMakerForm form controls events...

        private void GameFontMaker_Load(object sender, EventArgs e)
        {
            FontFamily ff = null;
            System.Drawing.Text.FontCollection collection = null;

            ++ WritingControls;

            // Captured before any font is assigned, so UpdateBasicPreview's first call sees this
            // font as the old one and keeps it.
            BasicPreviewErrorFont = PreviewTextLabel.Font;

            // Load the list of fonts.
            collection = new System.Drawing.Text.InstalledFontCollection();
            // Each family is added to both the list and the list box at the same position, which
            // GetSelectedFontFamily relies on.
            for (INT i = 0; i < collection.Families.GetLength(0); ++ i)
            {
                ff = collection.Families[i];
                FontFamilies.  Add(ff);
                FontListBox.   Items.Add(ff.Name);
            }

            // Default values
            {
                // These assignments raise change events, but WritingControls is raised so the
                // handlers ignore them, and the updates below are called explicitly instead.
                FontListBox.             SelectedIndex = 0;
                BasicPreviewTemplateComboBox.SelectedIndex = 0;
                AllowReorderCheckBox.CheckState      = CheckState.Checked;
                BitmapCountAutoCheck.CheckState      = CheckState.Checked;
                // Order matters: the font must be in the cache before InvalidateCachedOutput,
                // because CacheOutput returns early while TextMetrics is null.
                UpdateSelectedFont();
                UpdateBasicPreview();
                InvalidateCachedOutput();
            }

            -- WritingControls;
        }

        //--------------------------------------------

        private void SaveBitmapsButton_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            saveFileDialog.Filter           = "Bitmap|*.bmp";
            saveFileDialog.DefaultExt       = "bmp";
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.CheckPathExists  = true;
            saveFileDialog.OverwritePrompt  = true;
            saveFileDialog.FileName         = outputBitmapFilename;

            // Cancelling the dialog leaves the saved path and the cache unchanged.
            if (DialogResult.OK != saveFileDialog.ShowDialog())
                return;

            outputBitmapFilename = saveFileDialog.FileName;

            // Makes sure the bitmaps exist before they are read; nothing is written if the cache
            // stays empty, for example when First is greater than Last.
            CacheOutput();

            //  Pixel = (Source.RGBA * Alpha + Dest.RGBA * (255 - Alpha)) / 255
            {
                // Colors are read once here, not per pixel; the defaults are an opaque white
                // foreground and a transparent white background.
                int   ForeColorAlpha = (int) ForeColorAlphaNumericUpDown.Value;
                int   ForeColorRed   = (int) ForeColorRedNumericUpDown.Value;
                int   ForeColorGreen = (int) ForeColorGreenNumericUpDown.Value;
                int   ForeColorBlue  = (int) ForeColorBlueNumericUpDown.Value;
                int   BackColorAlpha = (int) BackColorAlphaNumericUpDown.Value;
                int   BackColorRed   = (int) BackColorRedNumericUpDown.Value;
                int   BackColorGreen = (int) BackColorGreenNumericUpDown.Value;
                int   BackColorBlue  = (int) BackColorBlueNumericUpDown.Value;
                for (INT iBitmap = 0; iBitmap < CachedOutput.Bitmaps.Count; ++ iBitmap)
                {
                    // Works on a copy so the cached bitmaps used by the preview keep their
                    // original pixels.
                    Bitmap bmp = new Bitmap(CachedOutput.Bitmaps[iBitmap]);

                    for (INT iy = 0; iy < bmp.Height; ++ iy)
                    {
                        for (INT ix = 0; ix < bmp.Width; ++ ix)
                        {
                            Color c1 = bmp.GetPixel(ix, iy);

                            // Brightness is the plain average of R, G and B; for example (90, 120,
                            // 150) gives 120, and composite is then 135.
                            int luminance = (c1.R + c1.G + c1.B) / 3;

                            int composite = 255 - luminance;

                            // Each channel is a linear mix weighted by brightness: with the
                            // default alphas 255 and 0, a pixel of brightness 128 gets alpha
                            // (255*128 + 0*127)/255 = 128, white maps to pure foreground and black
                            // to pure background.
                            int alphaColorAlpha = (ForeColorAlpha * luminance + BackColorAlpha * composite) / 255;
                            int alphaColorRed   = (ForeColorRed   * luminance + BackColorRed   * composite) / 255;
                            int alphaColorGreen = (ForeColorGreen * luminance + BackColorGreen * composite) / 255;
                            int alphaColorBlue  = (ForeColorBlue  * luminance + BackColorBlue  * composite) / 255;

                            Color c2 = Color.FromArgb(alphaColorAlpha, alphaColorRed, alphaColorGreen, alphaColorBlue);

                            bmp.SetPixel(ix, iy, c2);
                        }
                    }

                    String filename;
                    
                    // With several bitmaps the index goes before the extension, so font.bmp
                    // becomes font0.bmp, font1.bmp and so on in the same folder; a single bitmap
                    // uses the chosen name as is.
                    if (CachedOutput.Bitmaps.Count > 1)
                        filename = (Path.GetDirectoryName (outputBitmapFilename) 
                                 + Path.DirectorySeparatorChar
                                 + Path.GetFileNameWithoutExtension (outputBitmapFilename) 
                                 + String.Format("{0}", iBitmap)
                                 + Path.GetExtension (outputBitmapFilename));
                    else
                        filename = outputBitmapFilename;

                    // The copy is saved and disposed on every pass, so only the cached originals
                    // stay in memory.
                    bmp.Save(filename, ImageFormat.Bmp);
                    bmp.Dispose();
                }
            }
        }

        //--------------------------------------------

        private void SaveDataFileButton_Click(object sender, EventArgs e)
        {
            CacheOutput();

            // The dialog is given the cache as built with the current settings, so CacheOutput
            // must run first.
            OutputDataFileForm OutputDataFileForm = new OutputDataFileForm(CachedOutput);

            if (bBinaryMode) OutputDataFileForm. BinaryRadio. Checked = true;
            else OutputDataFileForm. TextRadio. Checked = true;

            OutputDataFileForm.templateFilenameTextBox. Text = templateFilename;
            OutputDataFileForm.outputFilenameTextBox.   Text = outputDataFilename;

            // The result of ShowDialog is ignored; the fields below are read back however the
            // dialog was closed.
            OutputDataFileForm.ShowDialog();

            templateFilename     = OutputDataFileForm.templateFilenameTextBox. Text;
            outputDataFilename   = OutputDataFileForm.outputFilenameTextBox. Text;
            bBinaryMode          = OutputDataFileForm.BinaryRadio. Checked;
            OutputDataFileForm.Dispose();
        }

        //--------------------------------------------

        private void BitmapsCountChanged(object sender, EventArgs e)  { if (WritingControls == 0) InvalidateCachedOutput(); }

        //--------------------------------------------

        private void BitmapsOptionChanged(object sender, EventArgs e)  { if (WritingControls == 0) InvalidateCachedOutput(); }

        //--------------------------------------------

        private void CharacterRangeChanged(object sender, EventArgs e)
        {
            // Changes made by code, such as CacheOutput writing the detected range back, are
            // ignored here.
            if (WritingControls == 0)
            {
                // The warning appears only when the auto box is checked, since only that state
                // fills the range from the font's own metrics.
                if (!bWarnedAboutAutoCharacterRange && CheckState.Checked == CharacterRangeAutoCheckBox.CheckState)
                {
                    MessageBox.Show(
               "Turning on the 'auto detect chracter range' can result in a very large character range, especially for fonts with a lot of characters such as Arial, Times, etc.\n"
              +"\n"
              +"Many fonts, even those that define less than 100 characters, often define a handful of characters with codes in the 8,000 or 65,000 range.  This causes the last character value to be set very large.  The font generator will detect when a character is a 'dummy' character and it will map all such characters to the same space in the bitmap.  However, whenever the character range the UI may slow down while it renders thousands of characters to produce the preview properly.  Furthermore, a large character range can result in a overly large and wasteful data file, if your template file outputs all charaters in the range rather than just the sparse list of 'real' characters.\n"
              +"\n",
               "Warning");

                    bWarnedAboutAutoCharacterRange = true;
                }

                // Runs for every user change to the range, including after the warning is shown.
                InvalidateCachedOutput();
            }
        }

        //--------------------------------------------

        // This font object is valid as long as we don't delete the FontFamilies.
        private void UpdateSelectedFont()
        {
            Font f = null;

            try
            {
                // GetSelectedFont throws when no family is selected, and the Font constructor can
                // throw as well; either way the error font is put in the cache instead.
                f = GetSelectedFont();
            }
            catch (Exception)
            {
                f = BasicPreviewErrorFont;
            }

            // The font it replaces is disposed, but for the error font, which is kept.
            Font oldFont = CachedOutput.Font;
            CachedOutput.SetFont(f);
            // The old font is disposed only after SetFont has replaced it, and never when it is
            // the shared error font.
            if (oldFont != null && oldFont != BasicPreviewErrorFont) oldFont.Dispose();
        }

        /// <summary>
        /// Wired to the font list, size, bold and italic, the scale boxes and all eight color
        /// boxes, so any of them rebuilds the font and clears the cache.
        /// </summary>
        private void FontPropertiesChanged(object sender, EventArgs e)
        {
            if (WritingControls == 0)
            {
                // The counter is raised so that control values changed by these calls do not
                // re-enter this handler.
                ++ WritingControls;
                    UpdateSelectedFont();
                    InvalidateCachedOutput();
                    UpdateBasicPreview();
                -- WritingControls;
            }
        }

        #endregion

        //--------------------------------------------

        #region Font Selection

        //--------------------------------------------

        FontStyle GetSelectedFontStyle()
        {
            // Starts from Regular and ORs in each checked style, so checking both boxes gives Bold
            // | Italic.
            int FontStyle = (int) System.Drawing.FontStyle.Regular;

            if (CheckState.Checked == FontBoldCheck.CheckState) FontStyle |= (int) System.Drawing.FontStyle.Bold;
            if (CheckState.Checked == FontItalicCheck.CheckState) FontStyle |= (int) System.Drawing.FontStyle.Italic;

            return (System.Drawing.FontStyle) FontStyle;
        }

        //--------------------------------------------

        private FontFamily GetSelectedFontFamily()
        {
            FontFamily ff;

            // A negative index means nothing is selected, which callers must treat as null.
            if (FontListBox.SelectedIndex < 0)
                ff = null;
            else
                ff = FontFamilies[FontListBox.SelectedIndex];
            return ff;
        }

        //--------------------------------------------

        private Font GetSelectedFont()
        {
            FontFamily ff = GetSelectedFontFamily();

            // Callers depend on this exception to fall back to the error font instead of passing
            // null to the Font constructor.
            if (null == ff)
                throw new Exception("No font selected");

            // The up-down's decimal size is used in the Font constructor's default unit, which is
            // points.
            return new Font(ff, (float)FontSizeUpDown.Value, GetSelectedFontStyle());
        }

        //--------------------------------------------

        private void InvalidateCachedOutput()
        {
            // Clears the bitmaps and repaints the preview; the range and count boxes are only
            // editable while their Auto box is off.
            ++ WritingControls;
                CachedOutput.Clear();
                BitmapPreviewDummyLabel.Invalidate();
                if (CheckState.Checked == BitmapCountAutoCheck.CheckState)
                    BitmapCountUpDown.Enabled = false;
                else
                    BitmapCountUpDown.Enabled = true;

                if (CheckState.Checked == CharacterRangeAutoCheckBox.CheckState)
                {
                    FirstCharacterUpDown.Enabled = false;
                    LastCharacterUpDown.Enabled  = false;
                }
                else
                {
                    FirstCharacterUpDown.Enabled = true;
                    LastCharacterUpDown.Enabled  = true;
                }

                // In auto mode the build has to happen now, because it writes the detected range
                // or bitmap count back into the boxes the user sees.
                if (CheckState.Checked == CharacterRangeAutoCheckBox.CheckState || CheckState.Checked == BitmapCountAutoCheck.CheckState)
                {
                    // Changing these checkboxes triggers this cache.  
                    CacheOutput();
                }
                else
                {
                    // Without an auto option, only the preview size and index range are refreshed;
                    // the bitmaps are rebuilt lazily by the next paint or save.
                    UpdateBitmapPreviewControl();
                    UpdateBitmapPreviewSelectedIndexUpDown();
                }
            -- WritingControls;
        }

        //--------------------------------------------

        void CacheOutput()
        {
            // A non-empty bitmap list means the cache still matches the controls, so repeated
            // paints and saves reuse it.
            if (CachedOutput.Bitmaps.Count > 0)
                return;

            CachedOutput.Clear();
            unsafe
            {
                // The cache has no metrics until a font is set, for example while the form is
                // still loading.
                if (null == CachedOutput.TextMetrics)
                    return;

                INT FirstChar;
                INT LastChar;

                // The auto range comes straight from the font's first and last character codes;
                // otherwise the two boxes are used.
                if (CharacterRangeAutoCheckBox.CheckState == CheckState.Checked)
                {
                    FirstChar = CachedOutput.TextMetrics->tmFirstChar;
                    LastChar  = CachedOutput.TextMetrics->tmLastChar;
                }
                else
                {
                    FirstChar = (INT) FirstCharacterUpDown.Value;
                    LastChar  = (INT) LastCharacterUpDown.Value;
                }

                // An inverted range leaves the cache empty, so painting and saving do nothing
                // until the range is corrected.
                if (FirstChar > LastChar)
                    return;

                // A count of 0 is passed when Auto is on, and the resulting count is read back
                // from Bitmaps afterwards.
                INT BitmapCount = 0;
                if (CheckState.Checked != BitmapCountAutoCheck.CheckState)
                    BitmapCount = (INT) BitmapCountUpDown.Value;

                CachedOutput.BitmapSizeX = (INT)BitmapSizeXUpDown.Value;
                CachedOutput.BitmapSizeY = (INT)BitmapSizeYUpDown.Value;
                CachedOutput.Margin = (INT)MarginUpDown.Value;
                CachedOutput.Gutter = (INT)GutterUpDown.Value;
                // The scale boxes hold percentages, so 150 becomes 1.5 and 100 becomes 1.0.
                CachedOutput.ScaleX = (float)((float)ScaleNumericUpDownX.Value/100.0);
                CachedOutput.ScaleY = (float)((float)ScaleNumericUpDownY.Value/100.0);
                CachedOutput.AllowCharacterReorder = (CheckState.Checked == AllowReorderCheckBox.CheckState);

                // Create takes all the layout settings set above, so those assignments must come
                // first.
                CachedOutput.Create(FirstChar, LastChar, BitmapCount);

                // The range and count boxes written below raise change events, which this counter
                // turns into no-ops.
                ++ WritingControls;
                if (CharacterRangeAutoCheckBox.CheckState == CheckState.Checked)
                {
                    // Trim off the blank characters from the end of the range.
                    while (CachedOutput.LastChar > CachedOutput.FirstChar + 1
                        && CachedOutput.CharInfo(CachedOutput.LastChar)->SharedCharCode == CachedOutput.FirstChar)
                    {
                       -- CachedOutput.LastChar;
                    }

                    // The loop above drops trailing characters whose SharedCharCode equals
                    // FirstChar, stopping just above FirstChar + 1; if 95..99 all share
                    // FirstChar's slot and 94 does not, LastChar ends at 94. The First box is then
                    // shown as FirstChar + 1.
                    FirstCharacterUpDown.Value = CachedOutput.FirstChar + 1;
                    LastCharacterUpDown.Value  = CachedOutput.LastChar;
                }

                // In auto mode the count box shows how many bitmaps Create produced and stays
                // disabled.
                if (CheckState.Checked == BitmapCountAutoCheck.CheckState)
                {
                    BitmapCountUpDown.Value   = CachedOutput.Bitmaps.Count;
                    BitmapCountUpDown.Enabled = false;
                }
                else
                    BitmapCountUpDown.Enabled = true;


                // Preview size and index range are refreshed only after the count box holds its
                // final value, since the index range is read from it.
                UpdateBitmapPreviewControl();
                UpdateBitmapPreviewSelectedIndexUpDown();
                -- WritingControls;
            }
        }

        string GetBasicPreviewText()
        {
            // Uses the combo box text, so a typed template works as well as a listed one.
            string text = BasicPreviewTemplateComboBox.Text;

            // Perform some substitutions for some vars
            FontFamily ff = GetSelectedFontFamily();
            // With no family selected the placeholder is left in place, and UpdateBasicPreview
            // shows the error anyway.
            if (ff != null) { text = text.Replace("${FontName}", ff.Name); }

            // Perform some substitutions for special chars
            text = text.Replace("\\n", "\n");
            return text;
        }

        void UpdateBasicPreview()
        {
            // The label's current font is captured so it can be disposed once it has been
            // replaced.
            Font oldFont = PreviewTextLabel.Font;

            ++ WritingControls;
                try
                {
                    // If GetSelectedFont throws, the text is not set here; the catch puts the
                    // error font and the message in its place.
                    PreviewTextLabel.Font = GetSelectedFont();
                    PreviewTextLabel.Text = GetBasicPreviewText();
                }
                catch (Exception ex)
                {
                    // The error font is kept for the whole session, so showing it again never
                    // needs a new font.
                    PreviewTextLabel.Font = BasicPreviewErrorFont;
                    PreviewTextLabel.Text = "ERROR: " + ex.Message;
                }
                // The font it replaces is disposed, but for the error font, which is kept.
                if (oldFont != BasicPreviewErrorFont) oldFont.Dispose();
            -- WritingControls;
        }

        #endregion

        //--------------------------------------------

        #region Preview List and Controls

        private void BasicPreviewPropertiesChanged(object sender, EventArgs e)
        {
            if (WritingControls == 0)
                UpdateBasicPreview();
        }

        //--------------------------------------------

        private void UpdateBitmapPreviewSelectedIndexUpDown()
        {
            // The index box always starts at 0; its maximum follows the count shown in
            // BitmapCountUpDown.
            INT Minimum = 0;

            ++ WritingControls;
            
            INT Maximum = (INT) BitmapCountUpDown.Value;

            // With one bitmap the range collapses to 0..0 and the box is disabled; with four, the
            // label reads "Bitmap index (0...3):" and the maximum is 3.
            if (Maximum <= 1)
            {
                Maximum = 1;
                BitmapIndexUpDown.Enabled = false;
                BitmapIndexLabel.Text = "Bitmap index:";
            }
            else
            {
                BitmapIndexLabel.Text = String.Format("Bitmap index (0...{0}):", Maximum-1);
                BitmapIndexUpDown.Enabled = true;
            }

            BitmapIndexUpDown.Minimum = Minimum;
            BitmapIndexUpDown.Maximum = Maximum - 1;

            -- WritingControls;
        }

        //--------------------------------------------

        private void BitmapPreviewZoom_ValueChanged(object sender, EventArgs e) { UpdateBitmapPreviewControl(); }

        //--------------------------------------------

        private void BitmapPreview_Paint(object sender, PaintEventArgs e)
        {
            // Painting is what builds the bitmaps when no auto option has already done so.
            CacheOutput();

            // Paint onto the dummy label...
            INT index = (INT) BitmapIndexUpDown.Value;

            // Nothing is drawn when the cache is empty or the chosen index is past the last
            // bitmap, so the label just shows its own text.
            if (index < 0 || index >= CachedOutput.Bitmaps.Count)
                return;

            Image image = CachedOutput.Bitmaps[index];

            // Drawn at bitmap size times zoom percent: 256 pixels at 150 becomes 384; this matches
            // the label size set in UpdateBitmapPreviewControl.
            e.Graphics.DrawImage(image, 0, 0, (int)((double)(int)BitmapSizeXUpDown.Value * (float)BitmapPreviewZoomUpDown.Value / 100), (int)((double)(int)BitmapSizeYUpDown.Value * (float)BitmapPreviewZoomUpDown.Value / 100));
        }

        //--------------------------------------------

        void UpdateBitmapPreviewControl()
        {
            ++ WritingControls;
            // Same size formula as the paint handler; the label's 100 by 100 minimum size applies
            // when the zoomed image would be smaller.
            WSize imageSize = new WSize((int)((double)(int)BitmapSizeXUpDown.Value*(float)BitmapPreviewZoomUpDown.Value/100),(int)((double)(int)BitmapSizeYUpDown.Value*(float)BitmapPreviewZoomUpDown.Value/100));
            // The panel will adjust its virtual scroll...
            BitmapPreviewDummyLabel.Size = imageSize;
            // Because the panel auto-scrolls, resizing this label changes the scroll range, and
            // Invalidate triggers a repaint at the new zoom.
            BitmapPreviewDummyLabel.Invalidate();
            -- WritingControls;
        }

        //--------------------------------------------

        private void BitmapPreviewIndexChanged(object sender, EventArgs e)
        {
            // Index changes made by code are ignored; a user change only resizes and repaints,
            // since the bitmaps are already cached.
            if (WritingControls == 0)
                UpdateBitmapPreviewControl();
        }

        #endregion

        //--------------------------------------------

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GameFontMakerForm));
            this.BitmapSizeYLabel = new System.Windows.Forms.Label();
            this.BasicPreviewTemplateLabel = new System.Windows.Forms.Label();
            this.BasicPreviewTemplateComboBox = new System.Windows.Forms.ComboBox();
            this.BasicPreviewTabPage = new System.Windows.Forms.TabPage();
            this.PreviewTextLabel = new System.Windows.Forms.Label();
            this.PreviewTabControl = new System.Windows.Forms.TabControl();
            this.BitmapPreviewTabPage = new System.Windows.Forms.TabPage();
            this.BitmapPreviewZoomLabel = new System.Windows.Forms.Label();
            this.BitmapIndexLabel = new System.Windows.Forms.Label();
            this.BitmapPreviewZoomUpDown = new System.Windows.Forms.NumericUpDown();
            this.BitmapIndexUpDown = new System.Windows.Forms.NumericUpDown();
            this.BitmapPreviewPanel = new System.Windows.Forms.Panel();
            this.BitmapPreviewDummyLabel = new System.Windows.Forms.Label();
            this.PreviewGroupBox = new System.Windows.Forms.GroupBox();
            this.SaveDataFileButton = new System.Windows.Forms.Button();
            this.BitmapCountAutoCheck = new System.Windows.Forms.CheckBox();
            this.BitmapCountLabel = new System.Windows.Forms.Label();
            this.BitmapSizeXLabel = new System.Windows.Forms.Label();
            this.BitmapSizeYUpDown = new System.Windows.Forms.NumericUpDown();
            this.BitmapSizeXUpDown = new System.Windows.Forms.NumericUpDown();
            this.BitmapCountUpDown = new System.Windows.Forms.NumericUpDown();
            this.MainSplitContainer = new System.Windows.Forms.SplitContainer();
            this.SettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.SettingsTabControl = new System.Windows.Forms.TabControl();
            this.AppearanceTabPage = new System.Windows.Forms.TabPage();
            this.ColorsGroupBox = new System.Windows.Forms.GroupBox();
            this.BackColorAlphaNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ForeColorAlphaNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.BackColorBlueNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ForeColorBlueNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.BackColorGreenNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.AlphaColorLabel = new System.Windows.Forms.Label();
            this.ForeColorGreenNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.BlueColorLabel = new System.Windows.Forms.Label();
            this.BackColorRedNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ColorGreenLabel = new System.Windows.Forms.Label();
            this.ForeColorRedNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ColorBackLabel = new System.Windows.Forms.Label();
            this.ColorForeLabel = new System.Windows.Forms.Label();
            this.ColorRedLabel = new System.Windows.Forms.Label();
            this.ScaleGroupBox = new System.Windows.Forms.GroupBox();
            this.ScaleNumericUpDownY = new System.Windows.Forms.NumericUpDown();
            this.ScaleNumericUpDownX = new System.Windows.Forms.NumericUpDown();
            this.ScaleLabelY = new System.Windows.Forms.Label();
            this.ScaleLabelX = new System.Windows.Forms.Label();
            this.FontItalicCheck = new System.Windows.Forms.CheckBox();
            this.FontBoldCheck = new System.Windows.Forms.CheckBox();
            this.FontSizeUpDown = new System.Windows.Forms.NumericUpDown();
            this.FontSizeLabel = new System.Windows.Forms.Label();
            this.FontListBox = new System.Windows.Forms.ListBox();
            this.CharacterSetTabPage = new System.Windows.Forms.TabPage();
            this.CharacterRangeGroupBox = new System.Windows.Forms.GroupBox();
            this.CharacterRangeAutoCheckBox = new System.Windows.Forms.CheckBox();
            this.FirstCharacterLabel = new System.Windows.Forms.Label();
            this.LastCharacterUpDown = new System.Windows.Forms.NumericUpDown();
            this.FirstCharacterUpDown = new System.Windows.Forms.NumericUpDown();
            this.LastCharacterLabel = new System.Windows.Forms.Label();
            this.BitmapTabPage = new System.Windows.Forms.TabPage();
            this.AllowReorderCheckBox = new System.Windows.Forms.CheckBox();
            this.GutterDescriptionLabel = new System.Windows.Forms.Label();
            this.AllowReorderDescriptionLabel = new System.Windows.Forms.Label();
            this.MarginDescriptionLabel = new System.Windows.Forms.Label();
            this.GutterLabel = new System.Windows.Forms.Label();
            this.MarginLabel = new System.Windows.Forms.Label();
            this.GutterUpDown = new System.Windows.Forms.NumericUpDown();
            this.MarginUpDown = new System.Windows.Forms.NumericUpDown();
            this.SaveBitmapsButton = new System.Windows.Forms.Button();
            this.BasicPreviewTabPage.SuspendLayout();
            this.PreviewTabControl.SuspendLayout();
            this.BitmapPreviewTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BitmapPreviewZoomUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BitmapIndexUpDown)).BeginInit();
            this.BitmapPreviewPanel.SuspendLayout();
            this.PreviewGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BitmapSizeYUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BitmapSizeXUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BitmapCountUpDown)).BeginInit();
            this.MainSplitContainer.Panel1.SuspendLayout();
            this.MainSplitContainer.Panel2.SuspendLayout();
            this.MainSplitContainer.SuspendLayout();
            this.SettingsGroupBox.SuspendLayout();
            this.SettingsTabControl.SuspendLayout();
            this.AppearanceTabPage.SuspendLayout();
            this.ColorsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BackColorAlphaNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ForeColorAlphaNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BackColorBlueNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ForeColorBlueNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BackColorGreenNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ForeColorGreenNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BackColorRedNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ForeColorRedNumericUpDown)).BeginInit();
            this.ScaleGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ScaleNumericUpDownY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScaleNumericUpDownX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontSizeUpDown)).BeginInit();
            this.CharacterSetTabPage.SuspendLayout();
            this.CharacterRangeGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LastCharacterUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FirstCharacterUpDown)).BeginInit();
            this.BitmapTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GutterUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MarginUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // BitmapSizeYLabel
            // 
            this.BitmapSizeYLabel.AutoSize = true;
            this.BitmapSizeYLabel.Location = new System.Drawing.Point(319, 5);
            this.BitmapSizeYLabel.Name = "BitmapSizeYLabel";
            this.BitmapSizeYLabel.Size = new System.Drawing.Size(38, 13);
            this.BitmapSizeYLabel.TabIndex = 4;
            this.BitmapSizeYLabel.Text = "Height";
            // 
            // BasicPreviewTemplateLabel
            // 
            this.BasicPreviewTemplateLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BasicPreviewTemplateLabel.AutoSize = true;
            this.BasicPreviewTemplateLabel.Location = new System.Drawing.Point(3, 241);
            this.BasicPreviewTemplateLabel.Name = "BasicPreviewTemplateLabel";
            this.BasicPreviewTemplateLabel.Size = new System.Drawing.Size(51, 13);
            this.BasicPreviewTemplateLabel.TabIndex = 1;
            this.BasicPreviewTemplateLabel.Text = "Template";
            // 
            // BasicPreviewTemplateComboBox
            // 
            this.BasicPreviewTemplateComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.BasicPreviewTemplateComboBox.FormattingEnabled = true;
            this.BasicPreviewTemplateComboBox.Items.AddRange(new object[] {
            "${FontName}\\nABCDEFabcdef 1234567890\\nThe quick brown fox jumps over the lazy dog",
            "${FontName}\\nAaBbCcDdEeFfGgHhIiJjKkLlMm\\nNnOoPpQqRrSsTtUuVvWwXxYyZz\\n1234567890",
            "${FontName}\\nABCDEFGHIJKLMNOPQRSTUVWXYZ\\nabcdefghijklmnopqrstuvwxyz\\n1234567890"});
            this.BasicPreviewTemplateComboBox.Location = new System.Drawing.Point(61, 239);
            this.BasicPreviewTemplateComboBox.Name = "BasicPreviewTemplateComboBox";
            this.BasicPreviewTemplateComboBox.Size = new System.Drawing.Size(414, 21);
            this.BasicPreviewTemplateComboBox.TabIndex = 2;
            this.BasicPreviewTemplateComboBox.TextChanged += new System.EventHandler(this.BasicPreviewPropertiesChanged);
            // 
            // BasicPreviewTabPage
            // 
            this.BasicPreviewTabPage.Controls.Add(this.BasicPreviewTemplateLabel);
            this.BasicPreviewTabPage.Controls.Add(this.BasicPreviewTemplateComboBox);
            this.BasicPreviewTabPage.Controls.Add(this.PreviewTextLabel);
            this.BasicPreviewTabPage.Location = new System.Drawing.Point(4, 22);
            this.BasicPreviewTabPage.Name = "BasicPreviewTabPage";
            this.BasicPreviewTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.BasicPreviewTabPage.Size = new System.Drawing.Size(478, 266);
            this.BasicPreviewTabPage.TabIndex = 0;
            this.BasicPreviewTabPage.Text = "Basic";
            this.BasicPreviewTabPage.ToolTipText = "Shows some quick sample text rendered in the font.";
            this.BasicPreviewTabPage.UseVisualStyleBackColor = true;
            // 
            // PreviewTextLabel
            // 
            this.PreviewTextLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.PreviewTextLabel.BackColor = System.Drawing.Color.Black;
            this.PreviewTextLabel.ForeColor = System.Drawing.Color.White;
            this.PreviewTextLabel.Location = new System.Drawing.Point(3, 3);
            this.PreviewTextLabel.Name = "PreviewTextLabel";
            this.PreviewTextLabel.Size = new System.Drawing.Size(472, 228);
            this.PreviewTextLabel.TabIndex = 0;
            this.PreviewTextLabel.Text = "The quick brown fox jumps over the lazy dog";
            // 
            // PreviewTabControl
            // 
            this.PreviewTabControl.Controls.Add(this.BasicPreviewTabPage);
            this.PreviewTabControl.Controls.Add(this.BitmapPreviewTabPage);
            this.PreviewTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PreviewTabControl.Location = new System.Drawing.Point(3, 16);
            this.PreviewTabControl.Name = "PreviewTabControl";
            this.PreviewTabControl.SelectedIndex = 0;
            this.PreviewTabControl.Size = new System.Drawing.Size(486, 292);
            this.PreviewTabControl.TabIndex = 3;
            // 
            // BitmapPreviewTabPage
            // 
            this.BitmapPreviewTabPage.Controls.Add(this.BitmapPreviewZoomLabel);
            this.BitmapPreviewTabPage.Controls.Add(this.BitmapIndexLabel);
            this.BitmapPreviewTabPage.Controls.Add(this.BitmapPreviewZoomUpDown);
            this.BitmapPreviewTabPage.Controls.Add(this.BitmapIndexUpDown);
            this.BitmapPreviewTabPage.Controls.Add(this.BitmapPreviewPanel);
            this.BitmapPreviewTabPage.Location = new System.Drawing.Point(4, 22);
            this.BitmapPreviewTabPage.Name = "BitmapPreviewTabPage";
            this.BitmapPreviewTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.BitmapPreviewTabPage.Size = new System.Drawing.Size(478, 266);
            this.BitmapPreviewTabPage.TabIndex = 1;
            this.BitmapPreviewTabPage.Text = "Bitmap";
            this.BitmapPreviewTabPage.UseVisualStyleBackColor = true;
            // 
            // BitmapPreviewZoomLabel
            // 
            this.BitmapPreviewZoomLabel.AutoSize = true;
            this.BitmapPreviewZoomLabel.Location = new System.Drawing.Point(187, 8);
            this.BitmapPreviewZoomLabel.Name = "BitmapPreviewZoomLabel";
            this.BitmapPreviewZoomLabel.Size = new System.Drawing.Size(78, 13);
            this.BitmapPreviewZoomLabel.TabIndex = 2;
            this.BitmapPreviewZoomLabel.Text = "Preview Zoom:";
            // 
            // BitmapIndexLabel
            // 
            this.BitmapIndexLabel.AutoSize = true;
            this.BitmapIndexLabel.Location = new System.Drawing.Point(0, 8);
            this.BitmapIndexLabel.Name = "BitmapIndexLabel";
            this.BitmapIndexLabel.Size = new System.Drawing.Size(101, 13);
            this.BitmapIndexLabel.TabIndex = 2;
            this.BitmapIndexLabel.Text = "Bitmap Index (0...5):";
            // 
            // BitmapPreviewZoomUpDown
            // 
            this.BitmapPreviewZoomUpDown.Location = new System.Drawing.Point(271, 6);
            this.BitmapPreviewZoomUpDown.Maximum = new decimal(new int[] {
            3200,
            0,
            0,
            0});
            this.BitmapPreviewZoomUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.BitmapPreviewZoomUpDown.Name = "BitmapPreviewZoomUpDown";
            this.BitmapPreviewZoomUpDown.Size = new System.Drawing.Size(56, 20);
            this.BitmapPreviewZoomUpDown.TabIndex = 1;
            this.BitmapPreviewZoomUpDown.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.BitmapPreviewZoomUpDown.ValueChanged += new System.EventHandler(this.BitmapPreviewZoom_ValueChanged);
            // 
            // BitmapIndexUpDown
            // 
            this.BitmapIndexUpDown.Location = new System.Drawing.Point(107, 6);
            this.BitmapIndexUpDown.Name = "BitmapIndexUpDown";
            this.BitmapIndexUpDown.Size = new System.Drawing.Size(56, 20);
            this.BitmapIndexUpDown.TabIndex = 1;
            this.BitmapIndexUpDown.ValueChanged += new System.EventHandler(this.BitmapPreviewIndexChanged);
            // 
            // BitmapPreviewPanel
            // 
            this.BitmapPreviewPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.BitmapPreviewPanel.AutoScroll = true;
            this.BitmapPreviewPanel.Controls.Add(this.BitmapPreviewDummyLabel);
            this.BitmapPreviewPanel.Location = new System.Drawing.Point(0, 32);
            this.BitmapPreviewPanel.Name = "BitmapPreviewPanel";
            this.BitmapPreviewPanel.Size = new System.Drawing.Size(602, 252);
            this.BitmapPreviewPanel.TabIndex = 0;
            // 
            // BitmapPreviewDummyLabel
            // 
            this.BitmapPreviewDummyLabel.Location = new System.Drawing.Point(0, 0);
            this.BitmapPreviewDummyLabel.MinimumSize = new System.Drawing.Size(100, 100);
            this.BitmapPreviewDummyLabel.Name = "BitmapPreviewDummyLabel";
            this.BitmapPreviewDummyLabel.Size = new System.Drawing.Size(205, 160);
            this.BitmapPreviewDummyLabel.TabIndex = 0;
            this.BitmapPreviewDummyLabel.Text = "[Bitmap preview will go here]";
            this.BitmapPreviewDummyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.BitmapPreviewDummyLabel.Paint += new System.Windows.Forms.PaintEventHandler(this.BitmapPreview_Paint);
            // 
            // PreviewGroupBox
            // 
            this.PreviewGroupBox.Controls.Add(this.PreviewTabControl);
            this.PreviewGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PreviewGroupBox.Location = new System.Drawing.Point(0, 0);
            this.PreviewGroupBox.Name = "PreviewGroupBox";
            this.PreviewGroupBox.Size = new System.Drawing.Size(492, 311);
            this.PreviewGroupBox.TabIndex = 4;
            this.PreviewGroupBox.TabStop = false;
            this.PreviewGroupBox.Text = "Preview";
            // 
            // SaveDataFileButton
            // 
            this.SaveDataFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.SaveDataFileButton.Location = new System.Drawing.Point(349, 297);
            this.SaveDataFileButton.Name = "SaveDataFileButton";
            this.SaveDataFileButton.Size = new System.Drawing.Size(140, 23);
            this.SaveDataFileButton.TabIndex = 3;
            this.SaveDataFileButton.Text = "Save data file...";
            this.SaveDataFileButton.UseVisualStyleBackColor = true;
            this.SaveDataFileButton.Click += new System.EventHandler(this.SaveDataFileButton_Click);
            // 
            // BitmapCountAutoCheck
            // 
            this.BitmapCountAutoCheck.AutoSize = true;
            this.BitmapCountAutoCheck.Location = new System.Drawing.Point(120, 6);
            this.BitmapCountAutoCheck.Name = "BitmapCountAutoCheck";
            this.BitmapCountAutoCheck.Size = new System.Drawing.Size(48, 17);
            this.BitmapCountAutoCheck.TabIndex = 2;
            this.BitmapCountAutoCheck.Text = "Auto";
            this.BitmapCountAutoCheck.UseVisualStyleBackColor = true;
            this.BitmapCountAutoCheck.CheckStateChanged += new System.EventHandler(this.BitmapsCountChanged);
            // 
            // BitmapCountLabel
            // 
            this.BitmapCountLabel.AutoSize = true;
            this.BitmapCountLabel.Location = new System.Drawing.Point(6, 5);
            this.BitmapCountLabel.Name = "BitmapCountLabel";
            this.BitmapCountLabel.Size = new System.Drawing.Size(35, 13);
            this.BitmapCountLabel.TabIndex = 0;
            this.BitmapCountLabel.Text = "Count";
            // 
            // BitmapSizeXLabel
            // 
            this.BitmapSizeXLabel.AutoSize = true;
            this.BitmapSizeXLabel.Location = new System.Drawing.Point(191, 5);
            this.BitmapSizeXLabel.Name = "BitmapSizeXLabel";
            this.BitmapSizeXLabel.Size = new System.Drawing.Size(35, 13);
            this.BitmapSizeXLabel.TabIndex = 2;
            this.BitmapSizeXLabel.Text = "Width";
            // 
            // BitmapSizeYUpDown
            // 
            this.BitmapSizeYUpDown.Location = new System.Drawing.Point(363, 3);
            this.BitmapSizeYUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.BitmapSizeYUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.BitmapSizeYUpDown.Name = "BitmapSizeYUpDown";
            this.BitmapSizeYUpDown.Size = new System.Drawing.Size(68, 20);
            this.BitmapSizeYUpDown.TabIndex = 5;
            this.BitmapSizeYUpDown.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.BitmapSizeYUpDown.ValueChanged += new System.EventHandler(this.BitmapsOptionChanged);
            // 
            // BitmapSizeXUpDown
            // 
            this.BitmapSizeXUpDown.Location = new System.Drawing.Point(232, 3);
            this.BitmapSizeXUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.BitmapSizeXUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.BitmapSizeXUpDown.Name = "BitmapSizeXUpDown";
            this.BitmapSizeXUpDown.Size = new System.Drawing.Size(68, 20);
            this.BitmapSizeXUpDown.TabIndex = 3;
            this.BitmapSizeXUpDown.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.BitmapSizeXUpDown.ValueChanged += new System.EventHandler(this.BitmapsOptionChanged);
            // 
            // BitmapCountUpDown
            // 
            this.BitmapCountUpDown.Location = new System.Drawing.Point(57, 3);
            this.BitmapCountUpDown.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.BitmapCountUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.BitmapCountUpDown.Name = "BitmapCountUpDown";
            this.BitmapCountUpDown.Size = new System.Drawing.Size(54, 20);
            this.BitmapCountUpDown.TabIndex = 1;
            this.BitmapCountUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.BitmapCountUpDown.ValueChanged += new System.EventHandler(this.BitmapsCountChanged);
            // 
            // MainSplitContainer
            // 
            this.MainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.MainSplitContainer.Name = "MainSplitContainer";
            this.MainSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // MainSplitContainer.Panel1
            // 
            this.MainSplitContainer.Panel1.Controls.Add(this.SettingsGroupBox);
            this.MainSplitContainer.Panel1.Controls.Add(this.SaveDataFileButton);
            this.MainSplitContainer.Panel1.Controls.Add(this.SaveBitmapsButton);
            this.MainSplitContainer.Panel1MinSize = 293;
            // 
            // MainSplitContainer.Panel2
            // 
            this.MainSplitContainer.Panel2.Controls.Add(this.PreviewGroupBox);
            this.MainSplitContainer.Panel2MinSize = 150;
            this.MainSplitContainer.Size = new System.Drawing.Size(492, 637);
            this.MainSplitContainer.SplitterDistance = 322;
            this.MainSplitContainer.TabIndex = 1;
            // 
            // SettingsGroupBox
            // 
            this.SettingsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.SettingsGroupBox.Controls.Add(this.SettingsTabControl);
            this.SettingsGroupBox.Location = new System.Drawing.Point(0, 0);
            this.SettingsGroupBox.Name = "SettingsGroupBox";
            this.SettingsGroupBox.Size = new System.Drawing.Size(492, 290);
            this.SettingsGroupBox.TabIndex = 5;
            this.SettingsGroupBox.TabStop = false;
            this.SettingsGroupBox.Text = "Settings";
            // 
            // SettingsTabControl
            // 
            this.SettingsTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.SettingsTabControl.Controls.Add(this.AppearanceTabPage);
            this.SettingsTabControl.Controls.Add(this.CharacterSetTabPage);
            this.SettingsTabControl.Controls.Add(this.BitmapTabPage);
            this.SettingsTabControl.Location = new System.Drawing.Point(7, 19);
            this.SettingsTabControl.Name = "SettingsTabControl";
            this.SettingsTabControl.SelectedIndex = 0;
            this.SettingsTabControl.Size = new System.Drawing.Size(479, 265);
            this.SettingsTabControl.TabIndex = 4;
            // 
            // AppearanceTabPage
            // 
            this.AppearanceTabPage.Controls.Add(this.ColorsGroupBox);
            this.AppearanceTabPage.Controls.Add(this.ScaleGroupBox);
            this.AppearanceTabPage.Controls.Add(this.FontItalicCheck);
            this.AppearanceTabPage.Controls.Add(this.FontBoldCheck);
            this.AppearanceTabPage.Controls.Add(this.FontSizeUpDown);
            this.AppearanceTabPage.Controls.Add(this.FontSizeLabel);
            this.AppearanceTabPage.Controls.Add(this.FontListBox);
            this.AppearanceTabPage.Location = new System.Drawing.Point(4, 22);
            this.AppearanceTabPage.Name = "AppearanceTabPage";
            this.AppearanceTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.AppearanceTabPage.Size = new System.Drawing.Size(471, 239);
            this.AppearanceTabPage.TabIndex = 0;
            this.AppearanceTabPage.Text = "Appearance";
            this.AppearanceTabPage.UseVisualStyleBackColor = true;
            // 
            // ColorsGroupBox
            // 
            this.ColorsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ColorsGroupBox.Controls.Add(this.BackColorAlphaNumericUpDown);
            this.ColorsGroupBox.Controls.Add(this.ForeColorAlphaNumericUpDown);
            this.ColorsGroupBox.Controls.Add(this.BackColorBlueNumericUpDown);
            this.ColorsGroupBox.Controls.Add(this.ForeColorBlueNumericUpDown);
            this.ColorsGroupBox.Controls.Add(this.BackColorGreenNumericUpDown);
            this.ColorsGroupBox.Controls.Add(this.AlphaColorLabel);
            this.ColorsGroupBox.Controls.Add(this.ForeColorGreenNumericUpDown);
            this.ColorsGroupBox.Controls.Add(this.BlueColorLabel);
            this.ColorsGroupBox.Controls.Add(this.BackColorRedNumericUpDown);
            this.ColorsGroupBox.Controls.Add(this.ColorGreenLabel);
            this.ColorsGroupBox.Controls.Add(this.ForeColorRedNumericUpDown);
            this.ColorsGroupBox.Controls.Add(this.ColorBackLabel);
            this.ColorsGroupBox.Controls.Add(this.ColorForeLabel);
            this.ColorsGroupBox.Controls.Add(this.ColorRedLabel);
            this.ColorsGroupBox.Location = new System.Drawing.Point(270, 87);
            this.ColorsGroupBox.Name = "ColorsGroupBox";
            this.ColorsGroupBox.Size = new System.Drawing.Size(195, 146);
            this.ColorsGroupBox.TabIndex = 13;
            this.ColorsGroupBox.TabStop = false;
            this.ColorsGroupBox.Text = "Colors (output only, not in preview)";
            // 
            // BackColorAlphaNumericUpDown
            // 
            this.BackColorAlphaNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.BackColorAlphaNumericUpDown.Location = new System.Drawing.Point(130, 109);
            this.BackColorAlphaNumericUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.BackColorAlphaNumericUpDown.Name = "BackColorAlphaNumericUpDown";
            this.BackColorAlphaNumericUpDown.Size = new System.Drawing.Size(57, 20);
            this.BackColorAlphaNumericUpDown.TabIndex = 10;
            this.BackColorAlphaNumericUpDown.ValueChanged += new System.EventHandler(this.FontPropertiesChanged);
            // 
            // ForeColorAlphaNumericUpDown
            // 
            this.ForeColorAlphaNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ForeColorAlphaNumericUpDown.Location = new System.Drawing.Point(57, 109);
            this.ForeColorAlphaNumericUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.ForeColorAlphaNumericUpDown.Name = "ForeColorAlphaNumericUpDown";
            this.ForeColorAlphaNumericUpDown.Size = new System.Drawing.Size(57, 20);
            this.ForeColorAlphaNumericUpDown.TabIndex = 10;
            this.ForeColorAlphaNumericUpDown.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.ForeColorAlphaNumericUpDown.ValueChanged += new System.EventHandler(this.FontPropertiesChanged);
            // 
            // BackColorBlueNumericUpDown
            // 
            this.BackColorBlueNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.BackColorBlueNumericUpDown.Location = new System.Drawing.Point(130, 86);
            this.BackColorBlueNumericUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.BackColorBlueNumericUpDown.Name = "BackColorBlueNumericUpDown";
            this.BackColorBlueNumericUpDown.Size = new System.Drawing.Size(57, 20);
            this.BackColorBlueNumericUpDown.TabIndex = 10;
            this.BackColorBlueNumericUpDown.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.BackColorBlueNumericUpDown.ValueChanged += new System.EventHandler(this.FontPropertiesChanged);
            // 
            // ForeColorBlueNumericUpDown
            // 
            this.ForeColorBlueNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ForeColorBlueNumericUpDown.Location = new System.Drawing.Point(57, 86);
            this.ForeColorBlueNumericUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.ForeColorBlueNumericUpDown.Name = "ForeColorBlueNumericUpDown";
            this.ForeColorBlueNumericUpDown.Size = new System.Drawing.Size(57, 20);
            this.ForeColorBlueNumericUpDown.TabIndex = 10;
            this.ForeColorBlueNumericUpDown.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.ForeColorBlueNumericUpDown.ValueChanged += new System.EventHandler(this.FontPropertiesChanged);
            // 
            // BackColorGreenNumericUpDown
            // 
            this.BackColorGreenNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.BackColorGreenNumericUpDown.Location = new System.Drawing.Point(130, 63);
            this.BackColorGreenNumericUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.BackColorGreenNumericUpDown.Name = "BackColorGreenNumericUpDown";
            this.BackColorGreenNumericUpDown.Size = new System.Drawing.Size(57, 20);
            this.BackColorGreenNumericUpDown.TabIndex = 10;
            this.BackColorGreenNumericUpDown.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.BackColorGreenNumericUpDown.ValueChanged += new System.EventHandler(this.FontPropertiesChanged);
            // 
            // AlphaColorLabel
            // 
            this.AlphaColorLabel.AutoSize = true;
            this.AlphaColorLabel.Location = new System.Drawing.Point(7, 111);
            this.AlphaColorLabel.Name = "AlphaColorLabel";
            this.AlphaColorLabel.Size = new System.Drawing.Size(37, 13);
            this.AlphaColorLabel.TabIndex = 9;
            this.AlphaColorLabel.Text = "Alpha:";
            // 
            // ForeColorGreenNumericUpDown
            // 
            this.ForeColorGreenNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ForeColorGreenNumericUpDown.Location = new System.Drawing.Point(57, 63);
            this.ForeColorGreenNumericUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.ForeColorGreenNumericUpDown.Name = "ForeColorGreenNumericUpDown";
            this.ForeColorGreenNumericUpDown.Size = new System.Drawing.Size(57, 20);
            this.ForeColorGreenNumericUpDown.TabIndex = 10;
            this.ForeColorGreenNumericUpDown.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.ForeColorGreenNumericUpDown.ValueChanged += new System.EventHandler(this.FontPropertiesChanged);
            // 
            // BlueColorLabel
            // 
            this.BlueColorLabel.AutoSize = true;
            this.BlueColorLabel.Location = new System.Drawing.Point(7, 88);
            this.BlueColorLabel.Name = "BlueColorLabel";
            this.BlueColorLabel.Size = new System.Drawing.Size(31, 13);
            this.BlueColorLabel.TabIndex = 9;
            this.BlueColorLabel.Text = "Blue:";
            // 
            // BackColorRedNumericUpDown
            // 
            this.BackColorRedNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.BackColorRedNumericUpDown.Location = new System.Drawing.Point(130, 40);
            this.BackColorRedNumericUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.BackColorRedNumericUpDown.Name = "BackColorRedNumericUpDown";
            this.BackColorRedNumericUpDown.Size = new System.Drawing.Size(57, 20);
            this.BackColorRedNumericUpDown.TabIndex = 10;
            this.BackColorRedNumericUpDown.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.BackColorRedNumericUpDown.ValueChanged += new System.EventHandler(this.FontPropertiesChanged);
            // 
            // ColorGreenLabel
            // 
            this.ColorGreenLabel.AutoSize = true;
            this.ColorGreenLabel.Location = new System.Drawing.Point(7, 65);
            this.ColorGreenLabel.Name = "ColorGreenLabel";
            this.ColorGreenLabel.Size = new System.Drawing.Size(39, 13);
            this.ColorGreenLabel.TabIndex = 9;
            this.ColorGreenLabel.Text = "Green:";
            // 
            // ForeColorRedNumericUpDown
            // 
            this.ForeColorRedNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ForeColorRedNumericUpDown.Location = new System.Drawing.Point(57, 40);
            this.ForeColorRedNumericUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.ForeColorRedNumericUpDown.Name = "ForeColorRedNumericUpDown";
            this.ForeColorRedNumericUpDown.Size = new System.Drawing.Size(57, 20);
            this.ForeColorRedNumericUpDown.TabIndex = 10;
            this.ForeColorRedNumericUpDown.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.ForeColorRedNumericUpDown.ValueChanged += new System.EventHandler(this.FontPropertiesChanged);
            // 
            // ColorBackLabel
            // 
            this.ColorBackLabel.Location = new System.Drawing.Point(130, 16);
            this.ColorBackLabel.Name = "ColorBackLabel";
            this.ColorBackLabel.Size = new System.Drawing.Size(57, 13);
            this.ColorBackLabel.TabIndex = 9;
            this.ColorBackLabel.Text = "Backgnd";
            this.ColorBackLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // ColorForeLabel
            // 
            this.ColorForeLabel.Location = new System.Drawing.Point(57, 16);
            this.ColorForeLabel.Name = "ColorForeLabel";
            this.ColorForeLabel.Size = new System.Drawing.Size(57, 13);
            this.ColorForeLabel.TabIndex = 9;
            this.ColorForeLabel.Text = "Foregnd";
            this.ColorForeLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // ColorRedLabel
            // 
            this.ColorRedLabel.AutoSize = true;
            this.ColorRedLabel.Location = new System.Drawing.Point(7, 42);
            this.ColorRedLabel.Name = "ColorRedLabel";
            this.ColorRedLabel.Size = new System.Drawing.Size(30, 13);
            this.ColorRedLabel.TabIndex = 9;
            this.ColorRedLabel.Text = "Red:";
            // 
            // ScaleGroupBox
            // 
            this.ScaleGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ScaleGroupBox.Controls.Add(this.ScaleNumericUpDownY);
            this.ScaleGroupBox.Controls.Add(this.ScaleNumericUpDownX);
            this.ScaleGroupBox.Controls.Add(this.ScaleLabelY);
            this.ScaleGroupBox.Controls.Add(this.ScaleLabelX);
            this.ScaleGroupBox.Location = new System.Drawing.Point(270, 33);
            this.ScaleGroupBox.Name = "ScaleGroupBox";
            this.ScaleGroupBox.Size = new System.Drawing.Size(195, 48);
            this.ScaleGroupBox.TabIndex = 13;
            this.ScaleGroupBox.TabStop = false;
            this.ScaleGroupBox.Text = "Scale";
            // 
            // ScaleNumericUpDownY
            // 
            this.ScaleNumericUpDownY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ScaleNumericUpDownY.DecimalPlaces = 2;
            this.ScaleNumericUpDownY.Location = new System.Drawing.Point(130, 18);
            this.ScaleNumericUpDownY.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.ScaleNumericUpDownY.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ScaleNumericUpDownY.Name = "ScaleNumericUpDownY";
            this.ScaleNumericUpDownY.Size = new System.Drawing.Size(57, 20);
            this.ScaleNumericUpDownY.TabIndex = 10;
            this.ScaleNumericUpDownY.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.ScaleNumericUpDownY.ValueChanged += new System.EventHandler(this.FontPropertiesChanged);
            // 
            // ScaleNumericUpDownX
            // 
            this.ScaleNumericUpDownX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ScaleNumericUpDownX.DecimalPlaces = 2;
            this.ScaleNumericUpDownX.Location = new System.Drawing.Point(26, 18);
            this.ScaleNumericUpDownX.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.ScaleNumericUpDownX.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ScaleNumericUpDownX.Name = "ScaleNumericUpDownX";
            this.ScaleNumericUpDownX.Size = new System.Drawing.Size(57, 20);
            this.ScaleNumericUpDownX.TabIndex = 10;
            this.ScaleNumericUpDownX.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.ScaleNumericUpDownX.ValueChanged += new System.EventHandler(this.FontPropertiesChanged);
            // 
            // ScaleLabelY
            // 
            this.ScaleLabelY.AutoSize = true;
            this.ScaleLabelY.Location = new System.Drawing.Point(107, 20);
            this.ScaleLabelY.Name = "ScaleLabelY";
            this.ScaleLabelY.Size = new System.Drawing.Size(17, 13);
            this.ScaleLabelY.TabIndex = 9;
            this.ScaleLabelY.Text = "Y:";
            // 
            // ScaleLabelX
            // 
            this.ScaleLabelX.AutoSize = true;
            this.ScaleLabelX.Location = new System.Drawing.Point(7, 18);
            this.ScaleLabelX.Name = "ScaleLabelX";
            this.ScaleLabelX.Size = new System.Drawing.Size(17, 13);
            this.ScaleLabelX.TabIndex = 9;
            this.ScaleLabelX.Text = "X:";
            // 
            // FontItalicCheck
            // 
            this.FontItalicCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.FontItalicCheck.AutoSize = true;
            this.FontItalicCheck.Location = new System.Drawing.Point(407, 10);
            this.FontItalicCheck.Name = "FontItalicCheck";
            this.FontItalicCheck.Size = new System.Drawing.Size(48, 17);
            this.FontItalicCheck.TabIndex = 11;
            this.FontItalicCheck.Text = "Italic";
            this.FontItalicCheck.UseVisualStyleBackColor = true;
            this.FontItalicCheck.CheckStateChanged += new System.EventHandler(this.FontPropertiesChanged);
            // 
            // FontBoldCheck
            // 
            this.FontBoldCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.FontBoldCheck.AutoSize = true;
            this.FontBoldCheck.Location = new System.Drawing.Point(358, 10);
            this.FontBoldCheck.Name = "FontBoldCheck";
            this.FontBoldCheck.Size = new System.Drawing.Size(47, 17);
            this.FontBoldCheck.TabIndex = 12;
            this.FontBoldCheck.Text = "Bold";
            this.FontBoldCheck.UseVisualStyleBackColor = true;
            this.FontBoldCheck.CheckStateChanged += new System.EventHandler(this.FontPropertiesChanged);
            // 
            // FontSizeUpDown
            // 
            this.FontSizeUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.FontSizeUpDown.Location = new System.Drawing.Point(301, 7);
            this.FontSizeUpDown.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.FontSizeUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.FontSizeUpDown.Name = "FontSizeUpDown";
            this.FontSizeUpDown.Size = new System.Drawing.Size(49, 20);
            this.FontSizeUpDown.TabIndex = 10;
            this.FontSizeUpDown.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.FontSizeUpDown.ValueChanged += new System.EventHandler(this.FontPropertiesChanged);
            // 
            // FontSizeLabel
            // 
            this.FontSizeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.FontSizeLabel.AutoSize = true;
            this.FontSizeLabel.Location = new System.Drawing.Point(265, 10);
            this.FontSizeLabel.Name = "FontSizeLabel";
            this.FontSizeLabel.Size = new System.Drawing.Size(30, 13);
            this.FontSizeLabel.TabIndex = 9;
            this.FontSizeLabel.Text = "Size:";
            // 
            // FontListBox
            // 
            this.FontListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.FontListBox.DisplayMember = "fontSize";
            this.FontListBox.FormattingEnabled = true;
            this.FontListBox.IntegralHeight = false;
            this.FontListBox.Location = new System.Drawing.Point(0, 0);
            this.FontListBox.Name = "FontListBox";
            this.FontListBox.Size = new System.Drawing.Size(264, 239);
            this.FontListBox.TabIndex = 8;
            this.FontListBox.ValueMember = "fontSize";
            this.FontListBox.SelectedIndexChanged += new System.EventHandler(this.FontPropertiesChanged);
            // 
            // CharacterSetTabPage
            // 
            this.CharacterSetTabPage.Controls.Add(this.CharacterRangeGroupBox);
            this.CharacterSetTabPage.Location = new System.Drawing.Point(4, 22);
            this.CharacterSetTabPage.Name = "CharacterSetTabPage";
            this.CharacterSetTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.CharacterSetTabPage.Size = new System.Drawing.Size(471, 239);
            this.CharacterSetTabPage.TabIndex = 2;
            this.CharacterSetTabPage.Text = "Character Set";
            this.CharacterSetTabPage.UseVisualStyleBackColor = true;
            // 
            // CharacterRangeGroupBox
            // 
            this.CharacterRangeGroupBox.Controls.Add(this.CharacterRangeAutoCheckBox);
            this.CharacterRangeGroupBox.Controls.Add(this.FirstCharacterLabel);
            this.CharacterRangeGroupBox.Controls.Add(this.LastCharacterUpDown);
            this.CharacterRangeGroupBox.Controls.Add(this.FirstCharacterUpDown);
            this.CharacterRangeGroupBox.Controls.Add(this.LastCharacterLabel);
            this.CharacterRangeGroupBox.Location = new System.Drawing.Point(0, 6);
            this.CharacterRangeGroupBox.MinimumSize = new System.Drawing.Size(140, 101);
            this.CharacterRangeGroupBox.Name = "CharacterRangeGroupBox";
            this.CharacterRangeGroupBox.Size = new System.Drawing.Size(140, 101);
            this.CharacterRangeGroupBox.TabIndex = 1;
            this.CharacterRangeGroupBox.TabStop = false;
            this.CharacterRangeGroupBox.Text = "Character Range";
            // 
            // CharacterRangeAutoCheckBox
            // 
            this.CharacterRangeAutoCheckBox.AutoSize = true;
            this.CharacterRangeAutoCheckBox.Location = new System.Drawing.Point(13, 19);
            this.CharacterRangeAutoCheckBox.Name = "CharacterRangeAutoCheckBox";
            this.CharacterRangeAutoCheckBox.Size = new System.Drawing.Size(48, 17);
            this.CharacterRangeAutoCheckBox.TabIndex = 2;
            this.CharacterRangeAutoCheckBox.Text = "Auto";
            this.CharacterRangeAutoCheckBox.UseVisualStyleBackColor = true;
            this.CharacterRangeAutoCheckBox.CheckStateChanged += new System.EventHandler(this.CharacterRangeChanged);
            // 
            // FirstCharacterLabel
            // 
            this.FirstCharacterLabel.AutoSize = true;
            this.FirstCharacterLabel.Location = new System.Drawing.Point(10, 47);
            this.FirstCharacterLabel.Name = "FirstCharacterLabel";
            this.FirstCharacterLabel.Size = new System.Drawing.Size(26, 13);
            this.FirstCharacterLabel.TabIndex = 2;
            this.FirstCharacterLabel.Text = "First";
            // 
            // LastCharacterUpDown
            // 
            this.LastCharacterUpDown.Location = new System.Drawing.Point(61, 71);
            this.LastCharacterUpDown.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.LastCharacterUpDown.Minimum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.LastCharacterUpDown.Name = "LastCharacterUpDown";
            this.LastCharacterUpDown.Size = new System.Drawing.Size(68, 20);
            this.LastCharacterUpDown.TabIndex = 5;
            this.LastCharacterUpDown.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.LastCharacterUpDown.ValueChanged += new System.EventHandler(this.CharacterRangeChanged);
            // 
            // FirstCharacterUpDown
            // 
            this.FirstCharacterUpDown.Location = new System.Drawing.Point(61, 45);
            this.FirstCharacterUpDown.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.FirstCharacterUpDown.Minimum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.FirstCharacterUpDown.Name = "FirstCharacterUpDown";
            this.FirstCharacterUpDown.Size = new System.Drawing.Size(68, 20);
            this.FirstCharacterUpDown.TabIndex = 3;
            this.FirstCharacterUpDown.Value = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.FirstCharacterUpDown.ValueChanged += new System.EventHandler(this.CharacterRangeChanged);
            // 
            // LastCharacterLabel
            // 
            this.LastCharacterLabel.AutoSize = true;
            this.LastCharacterLabel.Location = new System.Drawing.Point(10, 73);
            this.LastCharacterLabel.Name = "LastCharacterLabel";
            this.LastCharacterLabel.Size = new System.Drawing.Size(27, 13);
            this.LastCharacterLabel.TabIndex = 4;
            this.LastCharacterLabel.Text = "Last";
            // 
            // BitmapTabPage
            // 
            this.BitmapTabPage.Controls.Add(this.AllowReorderCheckBox);
            this.BitmapTabPage.Controls.Add(this.GutterDescriptionLabel);
            this.BitmapTabPage.Controls.Add(this.AllowReorderDescriptionLabel);
            this.BitmapTabPage.Controls.Add(this.MarginDescriptionLabel);
            this.BitmapTabPage.Controls.Add(this.BitmapCountAutoCheck);
            this.BitmapTabPage.Controls.Add(this.BitmapCountLabel);
            this.BitmapTabPage.Controls.Add(this.GutterLabel);
            this.BitmapTabPage.Controls.Add(this.BitmapSizeYLabel);
            this.BitmapTabPage.Controls.Add(this.MarginLabel);
            this.BitmapTabPage.Controls.Add(this.BitmapSizeXLabel);
            this.BitmapTabPage.Controls.Add(this.BitmapCountUpDown);
            this.BitmapTabPage.Controls.Add(this.GutterUpDown);
            this.BitmapTabPage.Controls.Add(this.BitmapSizeYUpDown);
            this.BitmapTabPage.Controls.Add(this.MarginUpDown);
            this.BitmapTabPage.Controls.Add(this.BitmapSizeXUpDown);
            this.BitmapTabPage.Location = new System.Drawing.Point(4, 22);
            this.BitmapTabPage.Name = "BitmapTabPage";
            this.BitmapTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.BitmapTabPage.Size = new System.Drawing.Size(471, 239);
            this.BitmapTabPage.TabIndex = 1;
            this.BitmapTabPage.Text = "Bitmap(s) / Atlasing";
            this.BitmapTabPage.UseVisualStyleBackColor = true;
            // 
            // AllowReorderCheckBox
            // 
            this.AllowReorderCheckBox.AutoSize = true;
            this.AllowReorderCheckBox.Location = new System.Drawing.Point(9, 134);
            this.AllowReorderCheckBox.Name = "AllowReorderCheckBox";
            this.AllowReorderCheckBox.Size = new System.Drawing.Size(87, 17);
            this.AllowReorderCheckBox.TabIndex = 7;
            this.AllowReorderCheckBox.Text = "Allow reorder";
            this.AllowReorderCheckBox.UseVisualStyleBackColor = true;
            this.AllowReorderCheckBox.CheckedChanged += new System.EventHandler(this.BitmapsOptionChanged);
            // 
            // GutterDescriptionLabel
            // 
            this.GutterDescriptionLabel.Location = new System.Drawing.Point(117, 72);
            this.GutterDescriptionLabel.Name = "GutterDescriptionLabel";
            this.GutterDescriptionLabel.Size = new System.Drawing.Size(351, 59);
            this.GutterDescriptionLabel.TabIndex = 6;
            this.GutterDescriptionLabel.Text = resources.GetString("GutterDescriptionLabel.Text");
            // 
            // AllowReorderDescriptionLabel
            // 
            this.AllowReorderDescriptionLabel.Location = new System.Drawing.Point(117, 131);
            this.AllowReorderDescriptionLabel.Name = "AllowReorderDescriptionLabel";
            this.AllowReorderDescriptionLabel.Size = new System.Drawing.Size(354, 45);
            this.AllowReorderDescriptionLabel.TabIndex = 6;
            this.AllowReorderDescriptionLabel.Text = "Usually you want to enable this to allow more optimum packing.  One reason to turn off this feature would be to avoid excessive state changes when using multiple bitmaps. (Depending on your renderer.)";
            // 
            // MarginDescriptionLabel
            // 
            this.MarginDescriptionLabel.Location = new System.Drawing.Point(117, 26);
            this.MarginDescriptionLabel.Name = "MarginDescriptionLabel";
            this.MarginDescriptionLabel.Size = new System.Drawing.Size(354, 46);
            this.MarginDescriptionLabel.TabIndex = 6;
            this.MarginDescriptionLabel.Text = "Number of pixels to leave blank around the outside of the bitmap.  This is usually not necessary if you set the hardware to clamp the texture coordinates.";
            // 
            // GutterLabel
            // 
            this.GutterLabel.AutoSize = true;
            this.GutterLabel.Location = new System.Drawing.Point(6, 74);
            this.GutterLabel.Name = "GutterLabel";
            this.GutterLabel.Size = new System.Drawing.Size(36, 13);
            this.GutterLabel.TabIndex = 4;
            this.GutterLabel.Text = "Gutter";
            // 
            // MarginLabel
            // 
            this.MarginLabel.AutoSize = true;
            this.MarginLabel.Location = new System.Drawing.Point(6, 28);
            this.MarginLabel.Name = "MarginLabel";
            this.MarginLabel.Size = new System.Drawing.Size(39, 13);
            this.MarginLabel.TabIndex = 2;
            this.MarginLabel.Text = "Margin";
            // 
            // GutterUpDown
            // 
            this.GutterUpDown.Location = new System.Drawing.Point(57, 72);
            this.GutterUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.GutterUpDown.Name = "GutterUpDown";
            this.GutterUpDown.Size = new System.Drawing.Size(54, 20);
            this.GutterUpDown.TabIndex = 5;
            this.GutterUpDown.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.GutterUpDown.ValueChanged += new System.EventHandler(this.BitmapsOptionChanged);
            // 
            // MarginUpDown
            // 
            this.MarginUpDown.Location = new System.Drawing.Point(57, 26);
            this.MarginUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.MarginUpDown.Name = "MarginUpDown";
            this.MarginUpDown.Size = new System.Drawing.Size(54, 20);
            this.MarginUpDown.TabIndex = 3;
            this.MarginUpDown.ValueChanged += new System.EventHandler(this.BitmapsOptionChanged);
            // 
            // SaveBitmapsButton
            // 
            this.SaveBitmapsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.SaveBitmapsButton.Location = new System.Drawing.Point(203, 296);
            this.SaveBitmapsButton.Name = "SaveBitmapsButton";
            this.SaveBitmapsButton.Size = new System.Drawing.Size(140, 23);
            this.SaveBitmapsButton.TabIndex = 2;
            this.SaveBitmapsButton.Text = "Save bitmaps...";
            this.SaveBitmapsButton.UseVisualStyleBackColor = true;
            this.SaveBitmapsButton.Click += new System.EventHandler(this.SaveBitmapsButton_Click);
            // 
            // GameFontMakerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 637);
            this.Controls.Add(this.MainSplitContainer);
            this.MinimumSize = new System.Drawing.Size(500, 500);
            this.Name = "GameFontMakerForm";
            this.Text = "Bitmap Font Generator";
            this.Load += new System.EventHandler(this.GameFontMaker_Load);
            this.BasicPreviewTabPage.ResumeLayout(false);
            this.BasicPreviewTabPage.PerformLayout();
            this.PreviewTabControl.ResumeLayout(false);
            this.BitmapPreviewTabPage.ResumeLayout(false);
            this.BitmapPreviewTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BitmapPreviewZoomUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BitmapIndexUpDown)).EndInit();
            this.BitmapPreviewPanel.ResumeLayout(false);
            this.PreviewGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.BitmapSizeYUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BitmapSizeXUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BitmapCountUpDown)).EndInit();
            this.MainSplitContainer.Panel1.ResumeLayout(false);
            this.MainSplitContainer.Panel2.ResumeLayout(false);
            this.MainSplitContainer.ResumeLayout(false);
            this.SettingsGroupBox.ResumeLayout(false);
            this.SettingsTabControl.ResumeLayout(false);
            this.AppearanceTabPage.ResumeLayout(false);
            this.AppearanceTabPage.PerformLayout();
            this.ColorsGroupBox.ResumeLayout(false);
            this.ColorsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BackColorAlphaNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ForeColorAlphaNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BackColorBlueNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ForeColorBlueNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BackColorGreenNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ForeColorGreenNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BackColorRedNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ForeColorRedNumericUpDown)).EndInit();
            this.ScaleGroupBox.ResumeLayout(false);
            this.ScaleGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ScaleNumericUpDownY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScaleNumericUpDownX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontSizeUpDown)).EndInit();
            this.CharacterSetTabPage.ResumeLayout(false);
            this.CharacterRangeGroupBox.ResumeLayout(false);
            this.CharacterRangeGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LastCharacterUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FirstCharacterUpDown)).EndInit();
            this.BitmapTabPage.ResumeLayout(false);
            this.BitmapTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GutterUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MarginUpDown)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        //--------------------------------------------
    }
}
