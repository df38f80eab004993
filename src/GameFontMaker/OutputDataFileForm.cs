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
		private System.Windows.Forms.GroupBox groupBox1;
		public System.Windows.Forms.TextBox outputFilenameTextBox;
		private System.Windows.Forms.Button outputFilenameBrowseButton;
		private System.Windows.Forms.Button saveButton;
		private System.Windows.Forms.Button closeButton;
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.GroupBox groupBox2;
		public System.Windows.Forms.RadioButton BinaryRadio;
		public System.Windows.Forms.RadioButton TextRadio;

		public COutputData Data;

		public OutputDataFileForm(COutputData InData)
		{
			Data = InData;

			// Set only once InitializeComponent returns, so any exception thrown during layout
			// setup disposes the partly built form before it propagates.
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.outputFilenameTextBox = new System.Windows.Forms.TextBox();
			this.outputFilenameBrowseButton = new System.Windows.Forms.Button();
			this.saveButton = new System.Windows.Forms.Button();
			this.closeButton = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.TextRadio = new System.Windows.Forms.RadioButton();
			this.BinaryRadio = new System.Windows.Forms.RadioButton();
			this.templateFileGroupBox.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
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
			// groupBox1
			// 
			this.groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.groupBox1.Controls.Add(this.outputFilenameTextBox);
			this.groupBox1.Controls.Add(this.outputFilenameBrowseButton);
			this.groupBox1.Location = new System.Drawing.Point(12, 123);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(617, 53);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Output file";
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
			// groupBox2
			// 
			this.groupBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.groupBox2.Controls.Add(this.BinaryRadio);
			this.groupBox2.Controls.Add(this.TextRadio);
			this.groupBox2.Location = new System.Drawing.Point(12, 12);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(617, 46);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Output mode";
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
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.templateFileGroupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OutputDataFileForm";
			this.ShowInTaskbar = false;
			this.Text = "Save data file";
			this.templateFileGroupBox.ResumeLayout(false);
			this.templateFileGroupBox.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);

		}

		private void templateFilenameBrowseButton_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.OpenFileDialog openFileDialog1 = null;
			openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			openFileDialog1.Filter = "Text templates (*.text_font_template;*.binary_font_template)|*.text_font_template;*.binary_font_template|All files (*.*)|*.*";
			openFileDialog1.RestoreDirectory = true;
			// An empty or malformed path makes GetDirectoryName throw, and the dialog then opens
			// with its default directory.
			try { openFileDialog1.InitialDirectory = Path.GetDirectoryName(templateFilenameTextBox.Text); }
			catch (Exception) { }
			try { openFileDialog1.FileName = templateFilenameTextBox.Text; }
			catch (Exception) { }
			if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				templateFilenameTextBox.Text = openFileDialog1.FileName;
				// Picks the output mode from the template's extension. A name matching neither
				// leaves the current radio choice unchanged.
				if (openFileDialog1.FileName.IndexOf(".text_font_template") >= 0)
				{
					TextRadio.Checked = true;
				}
				else if (openFileDialog1.FileName.IndexOf(".binary_font_template") >= 0)
				{
					BinaryRadio.Checked = true;
				}
			}
		}

		private void outputFilenameBrowseButton_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.SaveFileDialog saveFileDialog1 = null;
			saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			saveFileDialog1.Filter = "All files (*.*)|*.*";
			saveFileDialog1.RestoreDirectory = true;
			saveFileDialog1.FileName = outputFilenameTextBox.Text;
			if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				outputFilenameTextBox.Text = saveFileDialog1.FileName;
			}
		}

		private void saveButton_Click(object sender, EventArgs e)
		{
			unsafe
			{
				string ErrorString = null;
				// Returns null on success and an error message otherwise, so a null result is the
				// only signal that the file was written.
				ErrorString = Module1.WriteOutputFile(Data, templateFilenameTextBox.Text, outputFilenameTextBox.Text, BinaryRadio.Checked);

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
				// The finally still releases the form's window resources if disposing the
				// components throws.
				try { DisposeComponents(); }
				finally { base.Dispose(true); }
			}
			else
			{
				// The components container is left alone on the finalizer path because it is
				// managed and may already have been collected.
				base.Dispose(false);
			}
		}
	}
}
