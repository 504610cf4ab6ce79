/*
 * Collects assembly jobs, one per source file and each tied to a tree node, along with include
 * search paths typed one per line and a nasm executable path. It then runs every job through
 * NasmAssembler and gathers their errors and warnings into a read-only box. Each add, remove,
 * clear and load updates both the tree view and m_TreeNodeJobs, so the two always stay in step. A
 * project is saved to and reloaded from a binary file whose field order SaveData and the Open
 * handler must match exactly. m_NeedsSaving drives the save prompts on exit, open, close and form
 * closing.
 */
using System;

using System.IO;
using System.Reflection;

using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;

using Lib;
using NasmLib;

namespace NasmBuddy
{
	public class NasmBuddyForm : Form
	{
		/// <summary>
		/// Assigned only in the Assemble handler, which replaces it with a new assembler built from
		/// the current executable path on each run.
		/// </summary>
		NasmAssembler m_Nasm;

		/// <summary>
		/// Maps each tree node to its job; enumerating it yields the jobs, and that order is the
		/// order used for saving and assembling.
		/// </summary>
		AssociativeArray<TreeNode, NasmJobDiscription> m_TreeNodeJobs;
		/// <summary>
		/// Null until Save picks a file or Open loads one, and reset to null by Close; Save as
		/// never changes it.
		/// </summary>
		string m_CurrentSaveFileName;
		/// <summary>
		/// Set by adding, removing, editing or dropping files and by browsing for an include path.
		/// It is cleared only after a successful save or load; font changes and the clear buttons
		/// leave it as it is.
		/// </summary>
		bool m_NeedsSaving;

		#region Windows Generated

		private Label nasmLocationLabel;
		private MenuStrip menuStrip;
		private TextBox nasmExecutableTextBox;
		private Button nasmExecutableBrowseButton;
		private Button assembleButton;
		private Label errorsAndWarningsLabel;
		private RichTextBox errorsAndWarningsRichTextBox;
		private ToolStripMenuItem exitToolStripMenuItem;
		private ToolStripMenuItem aboutToolStripMenuItem;
		private ToolStripMenuItem aboutNasmBuddyToolStripMenuItem;
		private ToolStripMenuItem helpToolStripMenuItem;
		private ToolStripMenuItem viewHelpToolStripMenuItem;
		private Button useBundledNasmButton;
		private GroupBox sourceFilesGroupBox;
		private TreeView sourceFilesTreeView;
		private Button addSourceFilesButton;
		private Label rightClickInfoLabel;
		private Label leftClickInfoLabel;
		private Label includeFileSearchPathsLabel;
		private RichTextBox includeFileSearchPathsRichTextBox;
		private Button includeFileSearchPathsButton;
		private ToolStripMenuItem aboutNasmToolStripMenuItem;
		private ToolStripMenuItem saveToolStripMenuItem;
		private ToolStripMenuItem saveAsToolStripMenuItem;
		private ToolStripMenuItem openToolStripMenuItem;
		private Button clearErrorsAndWarningsButton;
		private Button clearIncludeFilePathsButton;
		private Button clearSourceFilesButton;
		private Button changeSourceFileFontButton;
		private Button changeIncludePathFontButton;
		private Button changeErrorsAndWarningsFontButton;
		private Label sourceFilesInfoLabel;
		private Label includePathsInfoLabel;
		private ToolStripMenuItem closeToolStripMenuItem;
		private ToolStripMenuItem fileToolStripMenuItem;

		public NasmBuddyForm()
		{
			InitializeComponent();
		
			m_TreeNodeJobs = new AssociativeArray<TreeNode, NasmJobDiscription>();
			
			m_CurrentSaveFileName = null;
			m_NeedsSaving = false;
		}
		
		/// <summary>
		/// Returns null when the dialog is cancelled, so every caller checks for null before using
		/// the result.
		/// </summary>
		string BrowseForFile(string filter)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = filter;
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				return dialog.FileName;
			}
			return null;
		}
		
		string GetSaveFileName(string filter = "Any file (*.*)|*.*")
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = filter;

			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				return saveFileDialog.FileName;
			}
			return null;
		}

		/// <summary>
		/// Splits only on '\n' and returns null rather than an empty array for empty text. For
		/// example, "a\n\nb\n" gives ["a", "", "b"]: blank lines in the middle are kept, but a
		/// trailing newline adds no final empty line.
		/// </summary>
		string[] GetLines(RichTextBox textBox)
		{
			if (textBox.Text == "" || textBox.Text == null)
			{
				return null;
			}
			
			DynamicArray<string> lines = new DynamicArray<string>();
			DynamicArray<char> line = new DynamicArray<char>();
			
			foreach (char c in textBox.Text.ToCharArray())
			{
				if (c != '\n')
				{
					line[line.Length] = c;
				}
				else
				{
					lines[lines.Length] = new string((char[])line);
					line.Clear();
				}
			}

			// Keeps a last line that has no newline after it, so "a\nb" still gives two lines.
			if (line.Length > 0)
			{
				lines[lines.Length] = new string((char[])line);
			}
			
			return (string[])lines;
		}

		/// <summary>
		/// The file layout is a job count, then per job three strings, two ints and a bool, then a
		/// path count and the paths, then three fonts, each written as family name, size as a
		/// decimal and style as an int. If anything throws, the partial file is deleted and
		/// m_NeedsSaving keeps its old value.
		/// </summary>
		void SaveData(string fileName)
		{
			try
			{
				using (BinaryWriter writer = new BinaryWriter(File.Open(fileName, FileMode.Create)))
				{
					if (m_TreeNodeJobs.Length > 0)
					{
						writer.Write(m_TreeNodeJobs.Length);
						foreach (NasmJobDiscription j in m_TreeNodeJobs)
						{
							writer.Write(j.AssemblyFileName);
							writer.Write(j.OutputFileName);
							writer.Write(j.ListingFileName);
							writer.Write((int)j.OutputFormat);
							writer.Write((int)j.OptimizationLevel);
							writer.Write(j.EnableTasmCompatibilityMode);
						}
					}
					else
					{
						// A zero count is still written because the loader always reads a count
						// before the job records.
						writer.Write(0);
					}
					
					if (includeFileSearchPathsRichTextBox.Text != null && includeFileSearchPathsRichTextBox.Text != "")
					{
						// The text is non-empty here, so GetLines returns an array; its count
						// includes any blank lines, which are written as empty strings.
						writer.Write(GetLines(includeFileSearchPathsRichTextBox).Length);
						foreach (string path in GetLines(includeFileSearchPathsRichTextBox))
						{
							writer.Write(path);
						}
					}
					else
					{
						writer.Write(0);
					}


					writer.Write(sourceFilesTreeView.Font.FontFamily.Name);
					writer.Write((decimal)sourceFilesTreeView.Font.Size);
					writer.Write((int)sourceFilesTreeView.Font.Style);

					writer.Write(includeFileSearchPathsRichTextBox.Font.FontFamily.Name);
					writer.Write((decimal)includeFileSearchPathsRichTextBox.Font.Size);
					writer.Write((int)includeFileSearchPathsRichTextBox.Font.Style);

					writer.Write(errorsAndWarningsRichTextBox.Font.FontFamily.Name);
					writer.Write((decimal)errorsAndWarningsRichTextBox.Font.Size);
					writer.Write((int)errorsAndWarningsRichTextBox.Font.Style);
				}

				m_NeedsSaving = false;
			}
			catch (Exception exe)
			{
				// Removes a half-written file so a later Open does not read a truncated layout.
				if (File.Exists(fileName))
				{
					File.Delete(fileName);
				}
				MessageBox.Show(exe.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		/// <summary>
		/// Empties the tree, both text boxes and the job map together, and marks the project as
		/// changed. Open later resets that flag only if the whole load succeeds.
		/// </summary>
		void Clear()
		{
			sourceFilesTreeView.Nodes.Clear();
			includeFileSearchPathsRichTextBox.Clear();
			errorsAndWarningsRichTextBox.Clear();
			m_TreeNodeJobs.Clear();

			m_NeedsSaving = true;
		}
		
		/// <summary>
		/// Returns null on cancel; the three font buttons apply the font only when it is non-null.
		/// </summary>
		Font GetFont()
		{
			FontDialog fontDialog = new FontDialog();
			if (fontDialog.ShowDialog() == DialogResult.OK)
			{
				return fontDialog.Font;
			}
			return null;
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NasmBuddyForm));
			this.nasmLocationLabel = new System.Windows.Forms.Label();
			this.menuStrip = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutNasmBuddyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutNasmToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.nasmExecutableTextBox = new System.Windows.Forms.TextBox();
			this.nasmExecutableBrowseButton = new System.Windows.Forms.Button();
			this.assembleButton = new System.Windows.Forms.Button();
			this.errorsAndWarningsLabel = new System.Windows.Forms.Label();
			this.errorsAndWarningsRichTextBox = new System.Windows.Forms.RichTextBox();
			this.useBundledNasmButton = new System.Windows.Forms.Button();
			this.sourceFilesGroupBox = new System.Windows.Forms.GroupBox();
			this.sourceFilesInfoLabel = new System.Windows.Forms.Label();
			this.changeSourceFileFontButton = new System.Windows.Forms.Button();
			this.rightClickInfoLabel = new System.Windows.Forms.Label();
			this.leftClickInfoLabel = new System.Windows.Forms.Label();
			this.addSourceFilesButton = new System.Windows.Forms.Button();
			this.sourceFilesTreeView = new System.Windows.Forms.TreeView();
			this.includeFileSearchPathsLabel = new System.Windows.Forms.Label();
			this.includeFileSearchPathsRichTextBox = new System.Windows.Forms.RichTextBox();
			this.includeFileSearchPathsButton = new System.Windows.Forms.Button();
			this.clearErrorsAndWarningsButton = new System.Windows.Forms.Button();
			this.clearIncludeFilePathsButton = new System.Windows.Forms.Button();
			this.clearSourceFilesButton = new System.Windows.Forms.Button();
			this.changeIncludePathFontButton = new System.Windows.Forms.Button();
			this.changeErrorsAndWarningsFontButton = new System.Windows.Forms.Button();
			this.includePathsInfoLabel = new System.Windows.Forms.Label();
			this.menuStrip.SuspendLayout();
			this.sourceFilesGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// nasmLocationLabel
			// 
			this.nasmLocationLabel.AutoSize = true;
			this.nasmLocationLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.nasmLocationLabel.ForeColor = System.Drawing.Color.Blue;
			this.nasmLocationLabel.Location = new System.Drawing.Point(9, 34);
			this.nasmLocationLabel.Name = "nasmLocationLabel";
			this.nasmLocationLabel.Size = new System.Drawing.Size(116, 16);
			this.nasmLocationLabel.TabIndex = 0;
			this.nasmLocationLabel.Text = "Nasm executable:";
			// 
			// menuStrip
			// 
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.fileToolStripMenuItem,
			this.aboutToolStripMenuItem,
			this.helpToolStripMenuItem});
			this.menuStrip.Location = new System.Drawing.Point(0, 0);
			this.menuStrip.Name = "menuStrip";
			this.menuStrip.Size = new System.Drawing.Size(919, 24);
			this.menuStrip.TabIndex = 1;
			this.menuStrip.Text = "menuStrip";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.exitToolStripMenuItem,
			this.saveToolStripMenuItem,
			this.saveAsToolStripMenuItem,
			this.openToolStripMenuItem,
			this.closeToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
			this.fileToolStripMenuItem.Text = "File";
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Image = global::NasmBuddy.Properties.Resources.Close_2_icon;
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
			this.exitToolStripMenuItem.Text = "Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// saveToolStripMenuItem
			// 
			this.saveToolStripMenuItem.Image = global::NasmBuddy.Properties.Resources.Hardware_Floppy_icon;
			this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
			this.saveToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
			this.saveToolStripMenuItem.Text = "Save";
			this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
			// 
			// saveAsToolStripMenuItem
			// 
			this.saveAsToolStripMenuItem.Image = global::NasmBuddy.Properties.Resources.Hardware_Floppy_icon;
			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
			this.saveAsToolStripMenuItem.Text = "Save as";
			this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
			// 
			// openToolStripMenuItem
			// 
			this.openToolStripMenuItem.Image = global::NasmBuddy.Properties.Resources.Hardware_Floppy_icon;
			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			this.openToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
			this.openToolStripMenuItem.Text = "Open";
			this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
			// 
			// closeToolStripMenuItem
			// 
			this.closeToolStripMenuItem.Image = global::NasmBuddy.Properties.Resources.Hardware_Floppy_icon;
			this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
			this.closeToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
			this.closeToolStripMenuItem.Text = "Close";
			this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.aboutNasmBuddyToolStripMenuItem,
			this.aboutNasmToolStripMenuItem});
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
			this.aboutToolStripMenuItem.Text = "About";
			// 
			// aboutNasmBuddyToolStripMenuItem
			// 
			this.aboutNasmBuddyToolStripMenuItem.Image = global::NasmBuddy.Properties.Resources.Question_mark_icon;
			this.aboutNasmBuddyToolStripMenuItem.Name = "aboutNasmBuddyToolStripMenuItem";
			this.aboutNasmBuddyToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
			this.aboutNasmBuddyToolStripMenuItem.Text = "About NasmBuddy";
			this.aboutNasmBuddyToolStripMenuItem.Click += new System.EventHandler(this.aboutNasmBuddyToolStripMenuItem_Click);
			// 
			// aboutNasmToolStripMenuItem
			// 
			this.aboutNasmToolStripMenuItem.Image = global::NasmBuddy.Properties.Resources.Question_mark_icon;
			this.aboutNasmToolStripMenuItem.Name = "aboutNasmToolStripMenuItem";
			this.aboutNasmToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
			this.aboutNasmToolStripMenuItem.Text = "About nasm";
			this.aboutNasmToolStripMenuItem.Click += new System.EventHandler(this.aboutNasmToolStripMenuItem_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.viewHelpToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
			this.helpToolStripMenuItem.Text = "Help";
			// 
			// viewHelpToolStripMenuItem
			// 
			this.viewHelpToolStripMenuItem.Image = global::NasmBuddy.Properties.Resources.support_icon;
			this.viewHelpToolStripMenuItem.Name = "viewHelpToolStripMenuItem";
			this.viewHelpToolStripMenuItem.Size = new System.Drawing.Size(120, 22);
			this.viewHelpToolStripMenuItem.Text = "View Help";
			this.viewHelpToolStripMenuItem.Click += new System.EventHandler(this.viewHelpToolStripMenuItem_Click);
			// 
			// nasmExecutableTextBox
			// 
			this.nasmExecutableTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.nasmExecutableTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.nasmExecutableTextBox.Location = new System.Drawing.Point(12, 53);
			this.nasmExecutableTextBox.Name = "nasmExecutableTextBox";
			this.nasmExecutableTextBox.Size = new System.Drawing.Size(607, 22);
			this.nasmExecutableTextBox.TabIndex = 2;
			// 
			// nasmExecutableBrowseButton
			// 
			this.nasmExecutableBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.nasmExecutableBrowseButton.ForeColor = System.Drawing.Color.Blue;
			this.nasmExecutableBrowseButton.Location = new System.Drawing.Point(625, 53);
			this.nasmExecutableBrowseButton.Name = "nasmExecutableBrowseButton";
			this.nasmExecutableBrowseButton.Size = new System.Drawing.Size(75, 22);
			this.nasmExecutableBrowseButton.TabIndex = 3;
			this.nasmExecutableBrowseButton.Text = "Browse";
			this.nasmExecutableBrowseButton.UseVisualStyleBackColor = true;
			this.nasmExecutableBrowseButton.Click += new System.EventHandler(this.nasmExecutableBrowseButton_Click);
			// 
			// assembleButton
			// 
			this.assembleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.assembleButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.assembleButton.ForeColor = System.Drawing.Color.Green;
			this.assembleButton.Location = new System.Drawing.Point(731, 778);
			this.assembleButton.Name = "assembleButton";
			this.assembleButton.Size = new System.Drawing.Size(176, 44);
			this.assembleButton.TabIndex = 8;
			this.assembleButton.Text = "Assemble";
			this.assembleButton.UseVisualStyleBackColor = true;
			this.assembleButton.Click += new System.EventHandler(this.assembleButton_Click);
			// 
			// errorsAndWarningsLabel
			// 
			this.errorsAndWarningsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.errorsAndWarningsLabel.AutoSize = true;
			this.errorsAndWarningsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.errorsAndWarningsLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.errorsAndWarningsLabel.Location = new System.Drawing.Point(9, 590);
			this.errorsAndWarningsLabel.Name = "errorsAndWarningsLabel";
			this.errorsAndWarningsLabel.Size = new System.Drawing.Size(154, 20);
			this.errorsAndWarningsLabel.TabIndex = 9;
			this.errorsAndWarningsLabel.Text = "Errors and warnings:";
			// 
			// errorsAndWarningsRichTextBox
			// 
			this.errorsAndWarningsRichTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.errorsAndWarningsRichTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.errorsAndWarningsRichTextBox.Location = new System.Drawing.Point(12, 662);
			this.errorsAndWarningsRichTextBox.Name = "errorsAndWarningsRichTextBox";
			this.errorsAndWarningsRichTextBox.ReadOnly = true;
			this.errorsAndWarningsRichTextBox.Size = new System.Drawing.Size(895, 110);
			this.errorsAndWarningsRichTextBox.TabIndex = 10;
			this.errorsAndWarningsRichTextBox.Text = "";
			// 
			// useBundledNasmButton
			// 
			this.useBundledNasmButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.useBundledNasmButton.ForeColor = System.Drawing.Color.Blue;
			this.useBundledNasmButton.Location = new System.Drawing.Point(706, 53);
			this.useBundledNasmButton.Name = "useBundledNasmButton";
			this.useBundledNasmButton.Size = new System.Drawing.Size(201, 22);
			this.useBundledNasmButton.TabIndex = 11;
			this.useBundledNasmButton.Text = "Use nasm bundled with NasmBuddy";
			this.useBundledNasmButton.UseVisualStyleBackColor = true;
			this.useBundledNasmButton.Click += new System.EventHandler(this.useBundledNasmButton_Click);
			// 
			// sourceFilesGroupBox
			// 
			this.sourceFilesGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.sourceFilesGroupBox.Controls.Add(this.sourceFilesInfoLabel);
			this.sourceFilesGroupBox.Controls.Add(this.changeSourceFileFontButton);
			this.sourceFilesGroupBox.Controls.Add(this.rightClickInfoLabel);
			this.sourceFilesGroupBox.Controls.Add(this.leftClickInfoLabel);
			this.sourceFilesGroupBox.Controls.Add(this.addSourceFilesButton);
			this.sourceFilesGroupBox.Controls.Add(this.sourceFilesTreeView);
			this.sourceFilesGroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.sourceFilesGroupBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.sourceFilesGroupBox.Location = new System.Drawing.Point(13, 104);
			this.sourceFilesGroupBox.Name = "sourceFilesGroupBox";
			this.sourceFilesGroupBox.Size = new System.Drawing.Size(894, 265);
			this.sourceFilesGroupBox.TabIndex = 12;
			this.sourceFilesGroupBox.TabStop = false;
			this.sourceFilesGroupBox.Text = "Source files to assemble";
			// 
			// sourceFilesInfoLabel
			// 
			this.sourceFilesInfoLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
			this.sourceFilesInfoLabel.AutoSize = true;
			this.sourceFilesInfoLabel.ForeColor = System.Drawing.Color.Olive;
			this.sourceFilesInfoLabel.Location = new System.Drawing.Point(221, 31);
			this.sourceFilesInfoLabel.Name = "sourceFilesInfoLabel";
			this.sourceFilesInfoLabel.Size = new System.Drawing.Size(466, 20);
			this.sourceFilesInfoLabel.TabIndex = 5;
			this.sourceFilesInfoLabel.Text = "Drag assembly files into the box below, or click \"Add source files\".";
			// 
			// changeSourceFileFontButton
			// 
			this.changeSourceFileFontButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.changeSourceFileFontButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
			this.changeSourceFileFontButton.Location = new System.Drawing.Point(10, 21);
			this.changeSourceFileFontButton.Name = "changeSourceFileFontButton";
			this.changeSourceFileFontButton.Size = new System.Drawing.Size(127, 39);
			this.changeSourceFileFontButton.TabIndex = 4;
			this.changeSourceFileFontButton.Text = "Change font";
			this.changeSourceFileFontButton.UseVisualStyleBackColor = true;
			this.changeSourceFileFontButton.Click += new System.EventHandler(this.changeSourceFileFontButton_Click);
			// 
			// rightClickInfoLabel
			// 
			this.rightClickInfoLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.rightClickInfoLabel.AutoSize = true;
			this.rightClickInfoLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rightClickInfoLabel.ForeColor = System.Drawing.Color.Red;
			this.rightClickInfoLabel.Location = new System.Drawing.Point(648, 239);
			this.rightClickInfoLabel.Name = "rightClickInfoLabel";
			this.rightClickInfoLabel.Size = new System.Drawing.Size(240, 20);
			this.rightClickInfoLabel.TabIndex = 3;
			this.rightClickInfoLabel.Text = "Right click a file to remove it.";
			// 
			// leftClickInfoLabel
			// 
			this.leftClickInfoLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.leftClickInfoLabel.AutoSize = true;
			this.leftClickInfoLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.leftClickInfoLabel.ForeColor = System.Drawing.Color.Green;
			this.leftClickInfoLabel.Location = new System.Drawing.Point(6, 239);
			this.leftClickInfoLabel.Name = "leftClickInfoLabel";
			this.leftClickInfoLabel.Size = new System.Drawing.Size(308, 20);
			this.leftClickInfoLabel.TabIndex = 2;
			this.leftClickInfoLabel.Text = "Left click a file to change its settings.";
			// 
			// addSourceFilesButton
			// 
			this.addSourceFilesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
			this.addSourceFilesButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.addSourceFilesButton.ForeColor = System.Drawing.Color.Blue;
			this.addSourceFilesButton.Location = new System.Drawing.Point(382, 225);
			this.addSourceFilesButton.Name = "addSourceFilesButton";
			this.addSourceFilesButton.Size = new System.Drawing.Size(134, 34);
			this.addSourceFilesButton.TabIndex = 1;
			this.addSourceFilesButton.Text = "Add source files";
			this.addSourceFilesButton.UseVisualStyleBackColor = true;
			this.addSourceFilesButton.Click += new System.EventHandler(this.addSourceFilesButton_Click);
			// 
			// sourceFilesTreeView
			// 
			this.sourceFilesTreeView.AllowDrop = true;
			this.sourceFilesTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.sourceFilesTreeView.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.sourceFilesTreeView.Location = new System.Drawing.Point(7, 66);
			this.sourceFilesTreeView.Name = "sourceFilesTreeView";
			this.sourceFilesTreeView.Size = new System.Drawing.Size(881, 153);
			this.sourceFilesTreeView.TabIndex = 0;
			this.sourceFilesTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.sourceFilesTreeView_NodeMouseClick);
			this.sourceFilesTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.sourceFilesTreeView_DragDrop);
			this.sourceFilesTreeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.sourceFilesTreeView_DragEnter);
			// 
			// includeFileSearchPathsLabel
			// 
			this.includeFileSearchPathsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.includeFileSearchPathsLabel.AutoSize = true;
			this.includeFileSearchPathsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.includeFileSearchPathsLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.includeFileSearchPathsLabel.Location = new System.Drawing.Point(8, 379);
			this.includeFileSearchPathsLabel.Name = "includeFileSearchPathsLabel";
			this.includeFileSearchPathsLabel.Size = new System.Drawing.Size(281, 20);
			this.includeFileSearchPathsLabel.TabIndex = 13;
			this.includeFileSearchPathsLabel.Text = "Include file search paths (one per line):";
			// 
			// includeFileSearchPathsRichTextBox
			// 
			this.includeFileSearchPathsRichTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.includeFileSearchPathsRichTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.includeFileSearchPathsRichTextBox.Location = new System.Drawing.Point(13, 450);
			this.includeFileSearchPathsRichTextBox.Name = "includeFileSearchPathsRichTextBox";
			this.includeFileSearchPathsRichTextBox.Size = new System.Drawing.Size(894, 134);
			this.includeFileSearchPathsRichTextBox.TabIndex = 14;
			this.includeFileSearchPathsRichTextBox.Text = "";
			// 
			// includeFileSearchPathsButton
			// 
			this.includeFileSearchPathsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
			this.includeFileSearchPathsButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.includeFileSearchPathsButton.ForeColor = System.Drawing.Color.Blue;
			this.includeFileSearchPathsButton.Location = new System.Drawing.Point(395, 590);
			this.includeFileSearchPathsButton.Name = "includeFileSearchPathsButton";
			this.includeFileSearchPathsButton.Size = new System.Drawing.Size(134, 33);
			this.includeFileSearchPathsButton.TabIndex = 15;
			this.includeFileSearchPathsButton.Text = "Browse and add";
			this.includeFileSearchPathsButton.UseVisualStyleBackColor = true;
			this.includeFileSearchPathsButton.Click += new System.EventHandler(this.includeFileSearchPathsButton_Click);
			// 
			// clearErrorsAndWarningsButton
			// 
			this.clearErrorsAndWarningsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.clearErrorsAndWarningsButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.clearErrorsAndWarningsButton.ForeColor = System.Drawing.Color.Red;
			this.clearErrorsAndWarningsButton.Location = new System.Drawing.Point(12, 792);
			this.clearErrorsAndWarningsButton.Name = "clearErrorsAndWarningsButton";
			this.clearErrorsAndWarningsButton.Size = new System.Drawing.Size(210, 29);
			this.clearErrorsAndWarningsButton.TabIndex = 16;
			this.clearErrorsAndWarningsButton.Text = "Clear errors and warnings";
			this.clearErrorsAndWarningsButton.UseVisualStyleBackColor = true;
			this.clearErrorsAndWarningsButton.Click += new System.EventHandler(this.clearErrorsAndWarningsButton_Click);
			// 
			// clearIncludeFilePathsButton
			// 
			this.clearIncludeFilePathsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.clearIncludeFilePathsButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.clearIncludeFilePathsButton.ForeColor = System.Drawing.Color.Red;
			this.clearIncludeFilePathsButton.Location = new System.Drawing.Point(229, 792);
			this.clearIncludeFilePathsButton.Name = "clearIncludeFilePathsButton";
			this.clearIncludeFilePathsButton.Size = new System.Drawing.Size(207, 30);
			this.clearIncludeFilePathsButton.TabIndex = 17;
			this.clearIncludeFilePathsButton.Text = "Clear include search paths";
			this.clearIncludeFilePathsButton.UseVisualStyleBackColor = true;
			this.clearIncludeFilePathsButton.Click += new System.EventHandler(this.clearIncludeFilePathsButton_Click);
			// 
			// clearSourceFilesButton
			// 
			this.clearSourceFilesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.clearSourceFilesButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.clearSourceFilesButton.ForeColor = System.Drawing.Color.Red;
			this.clearSourceFilesButton.Location = new System.Drawing.Point(443, 792);
			this.clearSourceFilesButton.Name = "clearSourceFilesButton";
			this.clearSourceFilesButton.Size = new System.Drawing.Size(201, 30);
			this.clearSourceFilesButton.TabIndex = 18;
			this.clearSourceFilesButton.Text = "Clear source files";
			this.clearSourceFilesButton.UseVisualStyleBackColor = true;
			this.clearSourceFilesButton.Click += new System.EventHandler(this.clearSourceFilesButton_Click);
			// 
			// changeIncludePathFontButton
			// 
			this.changeIncludePathFontButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.changeIncludePathFontButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.changeIncludePathFontButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
			this.changeIncludePathFontButton.Location = new System.Drawing.Point(13, 402);
			this.changeIncludePathFontButton.Name = "changeIncludePathFontButton";
			this.changeIncludePathFontButton.Size = new System.Drawing.Size(137, 42);
			this.changeIncludePathFontButton.TabIndex = 19;
			this.changeIncludePathFontButton.Text = "Change font";
			this.changeIncludePathFontButton.UseVisualStyleBackColor = true;
			this.changeIncludePathFontButton.Click += new System.EventHandler(this.changeIncludePathFontButton_Click);
			// 
			// changeErrorsAndWarningsFontButton
			// 
			this.changeErrorsAndWarningsFontButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.changeErrorsAndWarningsFontButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.changeErrorsAndWarningsFontButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
			this.changeErrorsAndWarningsFontButton.Location = new System.Drawing.Point(12, 613);
			this.changeErrorsAndWarningsFontButton.Name = "changeErrorsAndWarningsFontButton";
			this.changeErrorsAndWarningsFontButton.Size = new System.Drawing.Size(138, 43);
			this.changeErrorsAndWarningsFontButton.TabIndex = 20;
			this.changeErrorsAndWarningsFontButton.Text = "Change font";
			this.changeErrorsAndWarningsFontButton.UseVisualStyleBackColor = true;
			this.changeErrorsAndWarningsFontButton.Click += new System.EventHandler(this.changeErrorsAndWarningsFontButton_Click);
			// 
			// includePathsInfoLabel
			// 
			this.includePathsInfoLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
			this.includePathsInfoLabel.AutoSize = true;
			this.includePathsInfoLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.includePathsInfoLabel.ForeColor = System.Drawing.Color.Olive;
			this.includePathsInfoLabel.Location = new System.Drawing.Point(234, 414);
			this.includePathsInfoLabel.Name = "includePathsInfoLabel";
			this.includePathsInfoLabel.Size = new System.Drawing.Size(459, 20);
			this.includePathsInfoLabel.TabIndex = 21;
			this.includePathsInfoLabel.Text = "Type directory paths in the box below, or click \"Browse and add\".";
			// 
			// NasmBuddyForm
			// 
			this.ClientSize = new System.Drawing.Size(919, 828);
			this.Controls.Add(this.includePathsInfoLabel);
			this.Controls.Add(this.changeErrorsAndWarningsFontButton);
			this.Controls.Add(this.changeIncludePathFontButton);
			this.Controls.Add(this.clearSourceFilesButton);
			this.Controls.Add(this.clearIncludeFilePathsButton);
			this.Controls.Add(this.clearErrorsAndWarningsButton);
			this.Controls.Add(this.includeFileSearchPathsButton);
			this.Controls.Add(this.includeFileSearchPathsRichTextBox);
			this.Controls.Add(this.includeFileSearchPathsLabel);
			this.Controls.Add(this.sourceFilesGroupBox);
			this.Controls.Add(this.useBundledNasmButton);
			this.Controls.Add(this.errorsAndWarningsRichTextBox);
			this.Controls.Add(this.errorsAndWarningsLabel);
			this.Controls.Add(this.assembleButton);
			this.Controls.Add(this.nasmExecutableBrowseButton);
			this.Controls.Add(this.nasmExecutableTextBox);
			this.Controls.Add(this.nasmLocationLabel);
			this.Controls.Add(this.menuStrip);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip;
			this.Name = "NasmBuddyForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "NasmBuddy";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NasmBuddyForm_FormClosing);
			this.Load += new System.EventHandler(this.NasmBuddyForm_Load);
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			this.sourceFilesGroupBox.ResumeLayout(false);
			this.sourceFilesGroupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		void NasmBuddyForm_Load(object sender, EventArgs e)
		{
		}
		
		/// <summary>
		/// Neither answer cancels the close. If the user agrees but then cancels the save dialog,
		/// the form still closes without saving.
		/// </summary>
		void NasmBuddyForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (m_NeedsSaving && MessageBox.Show("Save current job before closing?", "Don't loose your job!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				saveToolStripMenuItem_Click(this, new EventArgs());
			}
		}
		
		void nasmExecutableBrowseButton_Click(object sender, EventArgs e)
		{
			string file = BrowseForFile("Executable files (.exe)|*.exe");
			if (file != null)
			{
				nasmExecutableTextBox.Text = file;
			}
		}

		/// <summary>
		/// Checks run in this order: an empty path, then no jobs, then a missing executable file.
		/// Each check shows a message and stops before any assembly starts.
		/// </summary>
		void assembleButton_Click(object sender, EventArgs e)
		{
			if (nasmExecutableTextBox.Text == "" || nasmExecutableTextBox.Text == null)
			{
				MessageBox.Show("You need to choose the nasm executable to use goofy!", "Focus.", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			if (m_TreeNodeJobs.Length == 0)
			{
				MessageBox.Show("You need to choose one or more files to assemble goofy!", "Focus.", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			
			if (File.Exists(nasmExecutableTextBox.Text) == false)
			{
				MessageBox.Show(nasmExecutableTextBox.Text + " does not exist!", "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			
			errorsAndWarningsRichTextBox.Clear();
			m_Nasm = new NasmAssembler(nasmExecutableTextBox.Text);
			
			bool errors = false;
			
			foreach (NasmJobDiscription d in m_TreeNodeJobs)
			{
				// The include paths are reread from the box for every job, so every job gets the
				// same set, and only the paths in the box now.
				string[] includedPaths = GetLines(includeFileSearchPathsRichTextBox);
				// The stored job's paths are cleared first, so repeated runs do not keep adding
				// the same paths onto the job.
				d.ClearIncludeFileSearchPaths();
				
				if (includedPaths != null)
				{
					foreach (string path in includedPaths)
					{
						d.AddIncludeFileSearchPath(path);
					}
				}
				
				NasmJobResult result = m_Nasm.Assemble(d);
				if (result.HasErrorsOrWarnings)
				{
					errors = true;
					errorsAndWarningsRichTextBox.AppendText(result.ErrorsOrWarnings + "\n");
				}
			}
			
			// This flag is set by warnings as well as errors, so a run that only produced warnings
			// still gets the "may not have assembled" message.
			if (errors)
			{
				MessageBox.Show("Some files may not have assembled, check the errors and warnings...", "Done!", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				MessageBox.Show("All files assemled!", "Done!", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Exits whatever the answer is; a cancelled save dialog does not stop the exit.
		/// </summary>
		void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (m_NeedsSaving && MessageBox.Show("Save current job before quiting?", "Don't loose your job!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				saveToolStripMenuItem_Click(this, new EventArgs());
			}

			Application.Exit();
		}

		void aboutNasmBuddyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			NasmBuddyAboutBox box = new NasmBuddyAboutBox();
			box.ShowDialog();
		}

		/// <summary>
		/// Only an empty path is rejected here. Any failure while building the assembler or the
		/// about box from that path is caught and shown as a message.
		/// </summary>
		void aboutNasmToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (nasmExecutableTextBox.Text == "" || nasmExecutableTextBox.Text == null)
			{
				MessageBox.Show("You need to choose the nasm executable to use goofy!", "Focus.", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			
			try
			{
				NasmAssembler nasm = new NasmAssembler(nasmExecutableTextBox.Text);
				NasmAboutBox box = new NasmAboutBox(nasm);
				box.ShowDialog();
			}
			catch (Exception exe)
			{
				MessageBox.Show(exe.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		void viewHelpToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// "Help.txt" is resolved against the current working directory, and Process.Start
			// opens it with the program associated with its file type.
			if (File.Exists("Help.txt") == false)
			{
				MessageBox.Show("Could not find the help file!", "File not found!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			
			try
			{
				Process.Start("Help.txt");
			}
			catch (Exception exe)
			{
				MessageBox.Show(exe.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		/// <summary>
		/// If nasm.exe already resolves from the working directory, it is reused as is. Otherwise
		/// the bundled bytes are written next to the executing assembly, overwriting any file of
		/// that name, and the box gets that file's full path.
		/// </summary>
		void useBundledNasmButton_Click(object sender, EventArgs e)
		{
			if (File.Exists("nasm.exe"))
			{
				nasmExecutableTextBox.Text = "nasm.exe";
				return;
			}
			
			try
			{
				string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				
				File.WriteAllBytes(dir + @"\nasm.exe", Properties.Resources.nasm);
				nasmExecutableTextBox.Text = Path.Combine(dir, "nasm.exe");
			}
			catch (Exception exe)
			{
				MessageBox.Show(exe.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// The new node shows the job's assembly file name as its text, and the dialog's job is
		/// stored under that node.
		/// </summary>
		void addSourceFilesButton_Click(object sender, EventArgs e)
		{
			NasmJobDiscriptionDialog dialog = new NasmJobDiscriptionDialog();
			
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				NasmJobDiscription discription = dialog.JobDiscription;
				
				TreeNode node = new TreeNode(discription.AssemblyFileName);
				
				sourceFilesTreeView.Nodes.Add(node);
				m_TreeNodeJobs[node] = discription;

				m_NeedsSaving = true;
			}
		}
		
		void includeFileSearchPathsButton_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				// The trailing newline puts the next path on its own line, and GetLines drops the
				// final empty line it leaves behind.
				includeFileSearchPathsRichTextBox.AppendText(dialog.SelectedPath + "\n");

				m_NeedsSaving = true;
			}
		}

		void sourceFilesTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			// Only a right click removes a node, after confirmation; any other mouse button opens
			// the job editor for that node.
			if (e.Button == MouseButtons.Right)
			{
				if (MessageBox.Show("Are you sure you want to remove this file?", "Just making sure.", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					sourceFilesTreeView.Nodes.Remove(e.Node);
						
					m_TreeNodeJobs.Remove(e.Node);

					m_NeedsSaving = true;
				}
			}
			else
			{
				// The editor starts from the node's current job, and its result replaces that job
				// only when the user confirms with OK.
				NasmJobDiscriptionDialog dialog = new NasmJobDiscriptionDialog(m_TreeNodeJobs[e.Node]);
				
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					m_TreeNodeJobs[e.Node] = dialog.JobDiscription;

					m_NeedsSaving = true;
				}
			}
		}
		
		/// <summary>
		/// The first save asks for a file name; cancelling that dialog leaves m_CurrentSaveFileName
		/// null and nothing is written.
		/// </summary>
		void saveToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (m_CurrentSaveFileName == null)
			{
				string fileName = GetSaveFileName("NasmBuddy save file (*.nbs)|*.nbs");
				
				if (fileName != null)
				{
					m_CurrentSaveFileName = fileName;
					
					SaveData(fileName);
				}
			}
			else
			{
				SaveData(m_CurrentSaveFileName);
			}
		}
		
		/// <summary>
		/// The chosen name is not remembered, so a later Save still writes to the earlier file, or
		/// asks for a name if there is none.
		/// </summary>
		void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string fileName = GetSaveFileName("NasmBuddy save file (*.nbs)|*.nbs");

			if (fileName != null)
			{
				SaveData(fileName);
			}
		}
		
		void openToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (m_NeedsSaving && MessageBox.Show("Save current job before closing?", "Don't loose your job!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				saveToolStripMenuItem_Click(this, new EventArgs());
			}

			string file = BrowseForFile("NasmBuddy save file (*.nbs)|*.nbs");

			if (file != null)
			{
				// The name is set before reading, so after a failed load a later Save targets the
				// file that failed to load.
				m_CurrentSaveFileName = file;
				
				Clear();
				
				try
				{
					// Reads fields in exactly the order SaveData writes them; a file with any
					// other layout throws and is reported in the catch block.
					using (BinaryReader reader = new BinaryReader(File.Open(file, FileMode.Open)))
					{
						int length;
						
						length = reader.ReadInt32();
						
						if (length > 0)
						{
							for (int i = 0; i < length; ++i)
							{
								NasmJobDiscription discription = new NasmJobDiscription();
								discription.AssemblyFileName = reader.ReadString();
								discription.OutputFileName = reader.ReadString();
								discription.ListingFileName = reader.ReadString();
								discription.OutputFormat = (NasmOutputFormats)reader.ReadInt32();
								discription.OptimizationLevel = (NasmOptimizationLevels)reader.ReadInt32();
								discription.EnableTasmCompatibilityMode = reader.ReadBoolean();
								
								TreeNode node = new TreeNode(discription.AssemblyFileName);
								
								sourceFilesTreeView.Nodes.Add(node);
								m_TreeNodeJobs[node] = discription;
							}
						}
						
						int lines = reader.ReadInt32();
						
						if (lines > 0)
						{
							for (int i = 0; i < lines; ++i)
							{
								includeFileSearchPathsRichTextBox.AppendText(reader.ReadString() + "\n");
							}
						}
						
						string fontFamily;
						float fontSize;
						FontStyle fontStyle;

						fontFamily = reader.ReadString();
						// The size was stored as a decimal and is turned back into the float that
						// Font expects.
						fontSize = (float)reader.ReadDecimal();
						fontStyle = (FontStyle)reader.ReadInt32();
						Font sourceFilesTreeViewFont = new Font(fontFamily, fontSize, fontStyle);
						
						fontFamily = reader.ReadString();
						fontSize = (float)reader.ReadDecimal();
						fontStyle = (FontStyle)reader.ReadInt32();
						Font includeFileSearchPathsTextBoxFont = new Font(fontFamily, fontSize, fontStyle);
						
						fontFamily = reader.ReadString();
						fontSize = (float)reader.ReadDecimal();
						fontStyle = (FontStyle)reader.ReadInt32();
						Font errorsAndWarningsTextBoxFont = new Font(fontFamily, fontSize, fontStyle);
						
						// All three fonts are built before any is applied, so a read failure
						// partway through leaves every control's font unchanged.
						sourceFilesTreeView.Font = sourceFilesTreeViewFont;
						includeFileSearchPathsRichTextBox.Font = includeFileSearchPathsTextBoxFont;
						errorsAndWarningsRichTextBox.Font = errorsAndWarningsTextBoxFont;
					}
					
					m_NeedsSaving = false;
				}
				catch (Exception exe)
				{
					// Jobs and paths read before the failure stay in the form, and since Clear set
					// the flag, the project remains marked as changed.
					Refresh();
					MessageBox.Show(exe.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		
		/// <summary>
		/// Saving is offered first, then the three clear handlers empty the form. None of them
		/// resets m_NeedsSaving.
		/// </summary>
		void closeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (m_NeedsSaving && MessageBox.Show("Save current job before closing?", "Don't loose your job!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				saveToolStripMenuItem_Click(this, new EventArgs());
			}
			
			m_CurrentSaveFileName = null;
			
			clearErrorsAndWarningsButton_Click(this, new EventArgs());
			clearIncludeFilePathsButton_Click(this, new EventArgs());
			clearSourceFilesButton_Click(this, new EventArgs());
		}

		void sourceFilesTreeView_DragEnter(object sender, DragEventArgs e)
		{
			// Only file drops get the Copy effect; any other data keeps the default effect, so the
			// control refuses the drop.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effect = DragDropEffects.Copy;
			}
		}

		void sourceFilesTreeView_DragDrop(object sender, DragEventArgs e)
		{
			string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];

			// Each dropped path becomes its own job with default settings, and the same file may
			// be added more than once. As with adding files with the button, a drop marks the
			// project as needing a save.
			foreach (string file in files)
			{
				// Each dropped path becomes a job built from that path alone, with the path itself
				// as the node text.
				NasmJobDiscription d = new NasmJobDiscription(file);

				TreeNode n = new TreeNode(file);

				sourceFilesTreeView.Nodes.Add(n);
				m_TreeNodeJobs[n] = d;
			}

			m_NeedsSaving = true;
		}
		
		void clearErrorsAndWarningsButton_Click(object sender, EventArgs e)
		{
			errorsAndWarningsRichTextBox.Clear();
		}
		
		void clearIncludeFilePathsButton_Click(object sender, EventArgs e)
		{
			includeFileSearchPathsRichTextBox.Clear();
		}
		
		/// <summary>
		/// The nodes and the job map are cleared together so Assemble and Save never see jobs
		/// without nodes.
		/// </summary>
		void clearSourceFilesButton_Click(object sender, EventArgs e)
		{
			sourceFilesTreeView.Nodes.Clear();
			m_TreeNodeJobs.Clear();
		}
		
		/// <summary>
		/// The font is saved with the project, but changing it does not mark the project as needing
		/// a save.
		/// </summary>
		void changeSourceFileFontButton_Click(object sender, EventArgs e)
		{
			Font font = GetFont();

			if (font != null)
			{
				sourceFilesTreeView.Font = font;
			}
		}
		
		void changeIncludePathFontButton_Click(object sender, EventArgs e)
		{
			Font font = GetFont();

			if (font != null)
			{
				includeFileSearchPathsRichTextBox.Font = font;
			}
		}
		
		void changeErrorsAndWarningsFontButton_Click(object sender, EventArgs e)
		{
			Font font = GetFont();

			if (font != null)
			{
				errorsAndWarningsRichTextBox.Font = font;
			}
		}
	}
}
