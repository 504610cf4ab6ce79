/*
 * Lets the user set one assembly job's file names, output format, optimisation level and TASM
 * switch. The constructor fills both drop-down lists with every value of their enums before
 * selecting the job's values, since SelectedItem can only pick an item already in the list. OK
 * refuses an empty source file; otherwise it builds m_JobDiscription from the fields and sets
 * DialogResult, which closes the modal dialog. After Cancel, JobDiscription stays null.
 */
using System;

using System.Windows.Forms;

using NasmLib;

namespace NasmBuddy
{
	/// <summary>
	/// Edits one job. The job passed in is never changed: after OK, JobDiscription is a new job
	/// made from the fields.
	/// </summary>
	public class NasmJobDiscriptionDialog : Form
	{
		/// <summary>
		/// Null until OK passes the source file check.
		/// </summary>
		NasmJobDiscription m_JobDiscription;

		#region Windows Generated

		private Label sourceFileLabel;
		private TextBox sourceFileTextBox;
		private Button sourceFileBrowseButton;
		private Label outputFileLabel;
		private TextBox outputFileTextBox;
		private Button outputFileBrowseButton;
		private Label listingFileLabel;
		private TextBox listingFileTextBox;
		private Button listingFileBrowseButton;
		private Label outputFormatLabel;
		private ComboBox outputFormatComboBox;
		private Label optimizationLevelLabel;
		private ComboBox optimizationLevelComboBox;
		private CheckBox tasmCompatibilityModeCheckBox;
		private Button okButton;
		private Button cancelButton;

		/// <summary>
		/// Starts from a new job's defaults: Bin, Ox, TASM off and empty file names.
		/// </summary>
		public NasmJobDiscriptionDialog() : this(new NasmJobDiscription())
		{
		}

		public NasmJobDiscriptionDialog(NasmJobDiscription discription)
		{
			InitializeComponent();

			foreach (NasmOutputFormats format in Enum.GetValues(typeof(NasmOutputFormats)))
			{
				outputFormatComboBox.Items.Add(format);
			}
			foreach (NasmOptimizationLevels level in Enum.GetValues(typeof(NasmOptimizationLevels)))
			{
				optimizationLevelComboBox.Items.Add(level);
			}

			sourceFileTextBox.Text = discription.AssemblyFileName;
			outputFileTextBox.Text = discription.OutputFileName;
			listingFileTextBox.Text = discription.ListingFileName;
			outputFormatComboBox.SelectedItem = discription.OutputFormat;
			optimizationLevelComboBox.SelectedItem = discription.OptimizationLevel;
			tasmCompatibilityModeCheckBox.Checked = discription.EnableTasmCompatibilityMode;
		}

		public NasmJobDiscription JobDiscription
		{
			get { return m_JobDiscription; }
		}

		private void InitializeComponent()
		{
			this.sourceFileLabel = new System.Windows.Forms.Label();
			this.sourceFileTextBox = new System.Windows.Forms.TextBox();
			this.sourceFileBrowseButton = new System.Windows.Forms.Button();
			this.outputFileLabel = new System.Windows.Forms.Label();
			this.outputFileTextBox = new System.Windows.Forms.TextBox();
			this.outputFileBrowseButton = new System.Windows.Forms.Button();
			this.listingFileLabel = new System.Windows.Forms.Label();
			this.listingFileTextBox = new System.Windows.Forms.TextBox();
			this.listingFileBrowseButton = new System.Windows.Forms.Button();
			this.outputFormatLabel = new System.Windows.Forms.Label();
			this.outputFormatComboBox = new System.Windows.Forms.ComboBox();
			this.optimizationLevelLabel = new System.Windows.Forms.Label();
			this.optimizationLevelComboBox = new System.Windows.Forms.ComboBox();
			this.tasmCompatibilityModeCheckBox = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// sourceFileLabel
			// 
			this.sourceFileLabel.AutoSize = true;
			this.sourceFileLabel.ForeColor = System.Drawing.Color.Blue;
			this.sourceFileLabel.Location = new System.Drawing.Point(9, 9);
			this.sourceFileLabel.Name = "sourceFileLabel";
			this.sourceFileLabel.Size = new System.Drawing.Size(63, 13);
			this.sourceFileLabel.TabIndex = 0;
			this.sourceFileLabel.Text = "Source file:";
			// 
			// sourceFileTextBox
			// 
			this.sourceFileTextBox.Location = new System.Drawing.Point(12, 25);
			this.sourceFileTextBox.Name = "sourceFileTextBox";
			this.sourceFileTextBox.Size = new System.Drawing.Size(380, 20);
			this.sourceFileTextBox.TabIndex = 1;
			// 
			// sourceFileBrowseButton
			// 
			this.sourceFileBrowseButton.ForeColor = System.Drawing.Color.Blue;
			this.sourceFileBrowseButton.Location = new System.Drawing.Point(398, 24);
			this.sourceFileBrowseButton.Name = "sourceFileBrowseButton";
			this.sourceFileBrowseButton.Size = new System.Drawing.Size(75, 22);
			this.sourceFileBrowseButton.TabIndex = 2;
			this.sourceFileBrowseButton.Text = "Browse";
			this.sourceFileBrowseButton.UseVisualStyleBackColor = true;
			this.sourceFileBrowseButton.Click += new System.EventHandler(this.sourceFileBrowseButton_Click);
			// 
			// outputFileLabel
			// 
			this.outputFileLabel.AutoSize = true;
			this.outputFileLabel.ForeColor = System.Drawing.Color.Blue;
			this.outputFileLabel.Location = new System.Drawing.Point(9, 54);
			this.outputFileLabel.Name = "outputFileLabel";
			this.outputFileLabel.Size = new System.Drawing.Size(230, 13);
			this.outputFileLabel.TabIndex = 3;
			this.outputFileLabel.Text = "Output file (leave empty for nasm's default):";
			// 
			// outputFileTextBox
			// 
			this.outputFileTextBox.Location = new System.Drawing.Point(12, 70);
			this.outputFileTextBox.Name = "outputFileTextBox";
			this.outputFileTextBox.Size = new System.Drawing.Size(380, 20);
			this.outputFileTextBox.TabIndex = 4;
			// 
			// outputFileBrowseButton
			// 
			this.outputFileBrowseButton.ForeColor = System.Drawing.Color.Blue;
			this.outputFileBrowseButton.Location = new System.Drawing.Point(398, 69);
			this.outputFileBrowseButton.Name = "outputFileBrowseButton";
			this.outputFileBrowseButton.Size = new System.Drawing.Size(75, 22);
			this.outputFileBrowseButton.TabIndex = 5;
			this.outputFileBrowseButton.Text = "Browse";
			this.outputFileBrowseButton.UseVisualStyleBackColor = true;
			this.outputFileBrowseButton.Click += new System.EventHandler(this.outputFileBrowseButton_Click);
			// 
			// listingFileLabel
			// 
			this.listingFileLabel.AutoSize = true;
			this.listingFileLabel.ForeColor = System.Drawing.Color.Blue;
			this.listingFileLabel.Location = new System.Drawing.Point(9, 99);
			this.listingFileLabel.Name = "listingFileLabel";
			this.listingFileLabel.Size = new System.Drawing.Size(200, 13);
			this.listingFileLabel.TabIndex = 6;
			this.listingFileLabel.Text = "Listing file (leave empty for no listing):";
			// 
			// listingFileTextBox
			// 
			this.listingFileTextBox.Location = new System.Drawing.Point(12, 115);
			this.listingFileTextBox.Name = "listingFileTextBox";
			this.listingFileTextBox.Size = new System.Drawing.Size(380, 20);
			this.listingFileTextBox.TabIndex = 7;
			// 
			// listingFileBrowseButton
			// 
			this.listingFileBrowseButton.ForeColor = System.Drawing.Color.Blue;
			this.listingFileBrowseButton.Location = new System.Drawing.Point(398, 114);
			this.listingFileBrowseButton.Name = "listingFileBrowseButton";
			this.listingFileBrowseButton.Size = new System.Drawing.Size(75, 22);
			this.listingFileBrowseButton.TabIndex = 8;
			this.listingFileBrowseButton.Text = "Browse";
			this.listingFileBrowseButton.UseVisualStyleBackColor = true;
			this.listingFileBrowseButton.Click += new System.EventHandler(this.listingFileBrowseButton_Click);
			// 
			// outputFormatLabel
			// 
			this.outputFormatLabel.AutoSize = true;
			this.outputFormatLabel.ForeColor = System.Drawing.Color.Blue;
			this.outputFormatLabel.Location = new System.Drawing.Point(9, 147);
			this.outputFormatLabel.Name = "outputFormatLabel";
			this.outputFormatLabel.Size = new System.Drawing.Size(74, 13);
			this.outputFormatLabel.TabIndex = 9;
			this.outputFormatLabel.Text = "Output format:";
			// 
			// outputFormatComboBox
			// 
			this.outputFormatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.outputFormatComboBox.Location = new System.Drawing.Point(12, 163);
			this.outputFormatComboBox.Name = "outputFormatComboBox";
			this.outputFormatComboBox.Size = new System.Drawing.Size(150, 21);
			this.outputFormatComboBox.TabIndex = 10;
			// 
			// optimizationLevelLabel
			// 
			this.optimizationLevelLabel.AutoSize = true;
			this.optimizationLevelLabel.ForeColor = System.Drawing.Color.Blue;
			this.optimizationLevelLabel.Location = new System.Drawing.Point(177, 147);
			this.optimizationLevelLabel.Name = "optimizationLevelLabel";
			this.optimizationLevelLabel.Size = new System.Drawing.Size(93, 13);
			this.optimizationLevelLabel.TabIndex = 11;
			this.optimizationLevelLabel.Text = "Optimization level:";
			// 
			// optimizationLevelComboBox
			// 
			this.optimizationLevelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.optimizationLevelComboBox.Location = new System.Drawing.Point(180, 163);
			this.optimizationLevelComboBox.Name = "optimizationLevelComboBox";
			this.optimizationLevelComboBox.Size = new System.Drawing.Size(150, 21);
			this.optimizationLevelComboBox.TabIndex = 12;
			// 
			// tasmCompatibilityModeCheckBox
			// 
			this.tasmCompatibilityModeCheckBox.AutoSize = true;
			this.tasmCompatibilityModeCheckBox.Location = new System.Drawing.Point(12, 196);
			this.tasmCompatibilityModeCheckBox.Name = "tasmCompatibilityModeCheckBox";
			this.tasmCompatibilityModeCheckBox.Size = new System.Drawing.Size(150, 17);
			this.tasmCompatibilityModeCheckBox.TabIndex = 13;
			this.tasmCompatibilityModeCheckBox.Text = "TASM compatibility mode";
			this.tasmCompatibilityModeCheckBox.UseVisualStyleBackColor = true;
			// 
			// okButton
			// 
			this.okButton.ForeColor = System.Drawing.Color.Green;
			this.okButton.Location = new System.Drawing.Point(317, 225);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 14;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.ForeColor = System.Drawing.Color.Red;
			this.cancelButton.Location = new System.Drawing.Point(398, 225);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 15;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// NasmJobDiscriptionDialog
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(485, 260);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.tasmCompatibilityModeCheckBox);
			this.Controls.Add(this.optimizationLevelComboBox);
			this.Controls.Add(this.optimizationLevelLabel);
			this.Controls.Add(this.outputFormatComboBox);
			this.Controls.Add(this.outputFormatLabel);
			this.Controls.Add(this.listingFileBrowseButton);
			this.Controls.Add(this.listingFileTextBox);
			this.Controls.Add(this.listingFileLabel);
			this.Controls.Add(this.outputFileBrowseButton);
			this.Controls.Add(this.outputFileTextBox);
			this.Controls.Add(this.outputFileLabel);
			this.Controls.Add(this.sourceFileBrowseButton);
			this.Controls.Add(this.sourceFileTextBox);
			this.Controls.Add(this.sourceFileLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NasmJobDiscriptionDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Source file settings";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		void sourceFileBrowseButton_Click(object sender, EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = "Assembly files (*.asm)|*.asm|Any file (*.*)|*.*";
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				sourceFileTextBox.Text = dialog.FileName;
			}
		}

		void outputFileBrowseButton_Click(object sender, EventArgs e)
		{
			BrowseForSaveFile(outputFileTextBox);
		}

		void listingFileBrowseButton_Click(object sender, EventArgs e)
		{
			BrowseForSaveFile(listingFileTextBox);
		}

		/// <summary>
		/// Cancelling the save dialog leaves the text box as it was.
		/// </summary>
		void BrowseForSaveFile(TextBox textBox)
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = "Any file (*.*)|*.*";
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				textBox.Text = dialog.FileName;
			}
		}

		void okButton_Click(object sender, EventArgs e)
		{
			// Only the source file is required: empty output and listing names stay "", and
			// Assemble then passes no -o or -l switch.
			if (sourceFileTextBox.Text == "")
			{
				MessageBox.Show("You need to choose a source file goofy!", "Focus.", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			m_JobDiscription = new NasmJobDiscription(sourceFileTextBox.Text);
			m_JobDiscription.OutputFileName = outputFileTextBox.Text;
			m_JobDiscription.ListingFileName = listingFileTextBox.Text;
			// Both lists were given a selection in the constructor and, as DropDownList, can't be
			// typed into, so these unboxing casts have a value.
			m_JobDiscription.OutputFormat = (NasmOutputFormats)outputFormatComboBox.SelectedItem;
			m_JobDiscription.OptimizationLevel = (NasmOptimizationLevels)optimizationLevelComboBox.SelectedItem;
			m_JobDiscription.EnableTasmCompatibilityMode = tasmCompatibilityModeCheckBox.Checked;

			// The OK button has no DialogResult of its own, so only this line closes the dialog,
			// and a refused click leaves it open.
			DialogResult = DialogResult.OK;
		}
	}
}
