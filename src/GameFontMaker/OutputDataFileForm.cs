/*
 * A fixed dialog for saving the atlas data from a COutputData. It collects a template path, an
 * output path and a text or binary mode. Choosing a template by extension sets the mode, and Save
 * passes all of these to Module1.WriteOutputFile, then shows its error or a success message.
 */
namespace GameFontMaker
{
	using System;
	using System.IO;
	using System.Windows.Forms;

	class OutputDataFileForm : Form
	{
		public System.Windows.Forms.TextBox templateFilenameTextBox;
		private System.Windows.Forms.Button templateFilenameBrowseButton;
		private System.Windows.Forms.GroupBox templateFileGroupBox;
		private System.Windows.Forms.GroupBox outputFileGroupBox;
		public System.Windows.Forms.TextBox outputFilenameTextBox;
		private System.Windows.Forms.Button outputFilenameBrowseButton;
		private System.Windows.Forms.Button saveButton;
		private System.Windows.Forms.Button closeButton;
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.GroupBox outputModeGroupBox;
		public System.Windows.Forms.RadioButton BinaryRadio;
		public System.Windows.Forms.RadioButton TextRadio;

		/// <summary>
		/// Passed to WriteOutputFile on save. The form's Dispose does not dispose it.
		/// </summary>
		public COutputData Data;

		public OutputDataFileForm(COutputData InData)
		{
			Data = InData;

			// The flag is set only after InitializeComponent returns, so a throw during setup
			// disposes the half-built form before the exception leaves.
			bool disposeOnException = false;
			try
			{
				InitializeComponent();
				disposeOnException = true;
			}
			finally
			{
				if (!disposeOnException)
				{
					base.Dispose(true);
				}
			}
		}

		void DisposeComponents()
		{
			if (components != null) { components.Dispose(); }
		}

		public void InitializeComponent()
		{
			this.templateFilenameTextBox = new System.Windows.Forms.TextBox();
			this.templateFilenameBrowseButton = new System.Windows.Forms.Button();
			this.templateFileGroupBox = new System.Windows.Forms.GroupBox();
			this.outputFileGroupBox = new System.Windows.Forms.GroupBox();
			this.outputFilenameTextBox = new System.Windows.Forms.TextBox();
			this.outputFilenameBrowseButton = new System.Windows.Forms.Button();
			this.saveButton = new System.Windows.Forms.Button();
			this.closeButton = new System.Windows.Forms.Button();
			this.outputModeGroupBox = new System.Windows.Forms.GroupBox();
			this.TextRadio = new System.Windows.Forms.RadioButton();
			this.BinaryRadio = new System.Windows.Forms.RadioButton();
			this.templateFileGroupBox.SuspendLayout();
			this.outputFileGroupBox.SuspendLayout();
			this.outputModeGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// templateFilenameTextBox
			// 
			this.templateFilenameTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.templateFilenameTextBox.Location = new System.Drawing.Point(6, 19);
			this.templateFilenameTextBox.Name = "templateFilenameTextBox";
			this.templateFilenameTextBox.Size = new System.Drawing.Size(524, 20);
			this.templateFilenameTextBox.TabIndex = 0;
			// 
			// templateFilenameBrowseButton
			// 
			this.templateFilenameBrowseButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.templateFilenameBrowseButton.Location = new System.Drawing.Point(536, 19);
			this.templateFilenameBrowseButton.Name = "templateFilenameBrowseButton";
			this.templateFilenameBrowseButton.Size = new System.Drawing.Size(75, 23);
			this.templateFilenameBrowseButton.TabIndex = 1;
			this.templateFilenameBrowseButton.Text = "Browse...";
			this.templateFilenameBrowseButton.UseVisualStyleBackColor = true;
			this.templateFilenameBrowseButton.Click += new System.EventHandler(this.templateFilenameBrowseButton_Click);
			// 
			// templateFileGroupBox
			// 
			this.templateFileGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.templateFileGroupBox.Controls.Add(this.templateFilenameTextBox);
			this.templateFileGroupBox.Controls.Add(this.templateFilenameBrowseButton);
			this.templateFileGroupBox.Location = new System.Drawing.Point(12, 64);
			this.templateFileGroupBox.Name = "templateFileGroupBox";
			this.templateFileGroupBox.Size = new System.Drawing.Size(617, 53);
			this.templateFileGroupBox.TabIndex = 1;
			this.templateFileGroupBox.TabStop = false;
			this.templateFileGroupBox.Text = "Template file (input)";
			// 
			// outputFileGroupBox
			// 
			this.outputFileGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.outputFileGroupBox.Controls.Add(this.outputFilenameTextBox);
			this.outputFileGroupBox.Controls.Add(this.outputFilenameBrowseButton);
			this.outputFileGroupBox.Location = new System.Drawing.Point(12, 123);
			this.outputFileGroupBox.Name = "outputFileGroupBox";
			this.outputFileGroupBox.Size = new System.Drawing.Size(617, 53);
			this.outputFileGroupBox.TabIndex = 2;
			this.outputFileGroupBox.TabStop = false;
			this.outputFileGroupBox.Text = "Output file";
			// 
			// outputFilenameTextBox
			// 
			this.outputFilenameTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.outputFilenameTextBox.Location = new System.Drawing.Point(6, 19);
			this.outputFilenameTextBox.Name = "outputFilenameTextBox";
			this.outputFilenameTextBox.Size = new System.Drawing.Size(524, 20);
			this.outputFilenameTextBox.TabIndex = 0;
			// 
			// outputFilenameBrowseButton
			// 
			this.outputFilenameBrowseButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.outputFilenameBrowseButton.Location = new System.Drawing.Point(536, 19);
			this.outputFilenameBrowseButton.Name = "outputFilenameBrowseButton";
			this.outputFilenameBrowseButton.Size = new System.Drawing.Size(75, 23);
			this.outputFilenameBrowseButton.TabIndex = 1;
			this.outputFilenameBrowseButton.Text = "Browse...";
			this.outputFilenameBrowseButton.UseVisualStyleBackColor = true;
			this.outputFilenameBrowseButton.Click += new System.EventHandler(this.outputFilenameBrowseButton_Click);
			// 
			// saveButton
			// 
			this.saveButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.saveButton.Location = new System.Drawing.Point(413, 182);
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new System.Drawing.Size(105, 23);
			this.saveButton.TabIndex = 3;
			this.saveButton.Text = "Save";
			this.saveButton.UseVisualStyleBackColor = true;
			this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
			// 
			// closeButton
			// 
			this.closeButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.closeButton.Location = new System.Drawing.Point(524, 182);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(105, 23);
			this.closeButton.TabIndex = 4;
			this.closeButton.Text = "Close";
			this.closeButton.UseVisualStyleBackColor = true;
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// outputModeGroupBox
			// 
			this.outputModeGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.outputModeGroupBox.Controls.Add(this.BinaryRadio);
			this.outputModeGroupBox.Controls.Add(this.TextRadio);
			this.outputModeGroupBox.Location = new System.Drawing.Point(12, 12);
			this.outputModeGroupBox.Name = "outputModeGroupBox";
			this.outputModeGroupBox.Size = new System.Drawing.Size(617, 46);
			this.outputModeGroupBox.TabIndex = 0;
			this.outputModeGroupBox.TabStop = false;
			this.outputModeGroupBox.Text = "Output mode";
			// 
			// TextRadio
			// 
			this.TextRadio.AutoSize = true;
			this.TextRadio.Location = new System.Drawing.Point(7, 19);
			this.TextRadio.Name = "TextRadio";
			this.TextRadio.Size = new System.Drawing.Size(46, 17);
			this.TextRadio.TabIndex = 0;
			this.TextRadio.TabStop = true;
			this.TextRadio.Text = "Text";
			this.TextRadio.UseVisualStyleBackColor = true;
			// 
			// BinaryRadio
			// 
			this.BinaryRadio.AutoSize = true;
			this.BinaryRadio.Location = new System.Drawing.Point(59, 19);
			this.BinaryRadio.Name = "BinaryRadio";
			this.BinaryRadio.Size = new System.Drawing.Size(54, 17);
			this.BinaryRadio.TabIndex = 1;
			this.BinaryRadio.Text = "Binary";
			this.BinaryRadio.UseVisualStyleBackColor = true;
			// 
			// OutputDataFileForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(641, 217);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.saveButton);
			this.Controls.Add(this.outputFileGroupBox);
			this.Controls.Add(this.outputModeGroupBox);
			this.Controls.Add(this.templateFileGroupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OutputDataFileForm";
			this.ShowInTaskbar = false;
			this.Text = "Save data file";
			this.templateFileGroupBox.ResumeLayout(false);
			this.templateFileGroupBox.PerformLayout();
			this.outputFileGroupBox.ResumeLayout(false);
			this.outputFileGroupBox.PerformLayout();
			this.outputModeGroupBox.ResumeLayout(false);
			this.outputModeGroupBox.PerformLayout();
			this.ResumeLayout(false);

		}

		private void templateFilenameBrowseButton_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
			openFileDialog.Filter = "Text templates (*.text_font_template;*.binary_font_template)|*.text_font_template;*.binary_font_template|All files (*.*)|*.*";
			openFileDialog.RestoreDirectory = true;
			// GetDirectoryName throws on malformed paths. The error is ignored so the dialog still
			// opens without a starting folder.
			try { openFileDialog.InitialDirectory = Path.GetDirectoryName(templateFilenameTextBox.Text); }
			catch (Exception) { }
			try { openFileDialog.FileName = templateFilenameTextBox.Text; }
			catch (Exception) { }
			if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				templateFilenameTextBox.Text = openFileDialog.FileName;
				// The mode follows the extension found anywhere in the name. Any other file leaves
				// the radio buttons as they were.
				if (openFileDialog.FileName.IndexOf(".text_font_template") >= 0)
				{
					TextRadio.Checked = true;
				}
				else if (openFileDialog.FileName.IndexOf(".binary_font_template") >= 0)
				{
					BinaryRadio.Checked = true;
				}
			}
		}

		private void outputFilenameBrowseButton_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			saveFileDialog.Filter = "All files (*.*)|*.*";
			saveFileDialog.RestoreDirectory = true;
			saveFileDialog.FileName = outputFilenameTextBox.Text;
			if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				outputFilenameTextBox.Text = saveFileDialog.FileName;
			}
		}

		private void saveButton_Click(object sender, EventArgs e)
		{
			unsafe
			{
				// A null result means success. Any other string is the message shown to the user.
				string ErrorString = Module1.WriteOutputFile(Data, templateFilenameTextBox.Text, outputFilenameTextBox.Text, BinaryRadio.Checked);

				if (ErrorString != null)
				{
					MessageBox.Show(ErrorString, "Error");
				}
				else
				{
					MessageBox.Show(String.Format("Saved {0} OK", outputFilenameTextBox.Text), "Saved OK");
				}
			}
		}

		private void closeButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The components are released first, and the base form is disposed even if that
				// throws.
				try { DisposeComponents(); }
				finally { base.Dispose(true); }
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
