/*
 * Drives NasmBuddyForm through its private handlers, with FormDriver answering each modal window
 * in order and recording what it showed. xUnit makes one instance per test, so each test gets its
 * own new temporary folder in m_Dir. Shown is the main check on which dialogs and messages
 * appeared and in what order, so each test queues exactly one answer per window its calls open.
 * Tests that change the working directory restore it in finally.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using NasmLib;
using Xunit;

namespace NasmBuddy.Tests
{
	/// <summary>
	/// The main window's jobs, each through the form's own handlers.
	/// </summary>
	public class FormTests
	{
		/// <summary>
		/// A new, empty folder per test, so tests don't share files.
		/// </summary>
		string m_Dir = FormDriver.Temp();

		/// <summary>
		/// Named Path, this hides System.IO.Path inside the class, which is why other calls spell
		/// out System.IO.Path.
		/// </summary>
		string Path(string name)
		{
			return System.IO.Path.Combine(m_Dir, name);
		}

		/// <summary>
		/// Builds a file drop as a drag from the file system would send it, with Copy both allowed
		/// and chosen, and hands it to the tree view's DragDrop handler.
		/// </summary>
		static void Drop(FormDriver ui, params string[] files)
		{
			ui.Call("sourceFilesTreeView_DragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
		}

		/// <summary>
		/// Sends one click on the node at the given index; left and right buttons take the handler
		/// down different paths, edit and remove.
		/// </summary>
		static void Click(FormDriver ui, int node, MouseButtons button)
		{
			ui.Call("sourceFilesTreeView_NodeMouseClick", new TreeNodeMouseClickEventArgs(ui.Field<TreeView>("sourceFilesTreeView").Nodes[node], button, 1, 0, 0));
		}

		[Fact]
		public void AddSourceFilesMakesTheDialogsJobAndLeftClickEditsItOnlyAfterOk()
		{
			using (FormDriver ui = new FormDriver())
			{
				ui.Answer(FormDriver.Job("OK", "sourceFileTextBox", "a.asm", "outputFormatComboBox", NasmOutputFormats.Elf64, "tasmCompatibilityModeCheckBox", true));
				ui.Call("addSourceFilesButton_Click");

				Assert.Equal("a.asm", ui.Field<TreeView>("sourceFilesTreeView").Nodes[0].Text);
				Assert.Equal(NasmOutputFormats.Elf64, ui.Jobs[0].OutputFormat);

				// Cancel after changing the format must leave the stored job unchanged.
				ui.Answer(FormDriver.Job("Cancel", "outputFormatComboBox", NasmOutputFormats.Bin));
				Click(ui, 0, MouseButtons.Left);
				Assert.Equal(NasmOutputFormats.Elf64, ui.Jobs[0].OutputFormat);

				// The dialog starts from the stored job, so after OK the Elf64 and TASM settings
				// carry through beside the new listing name.
				ui.Answer(FormDriver.Job("OK", "listingFileTextBox", "a.lst"));
				Click(ui, 0, MouseButtons.Left);
				Assert.Equal("a.lst", ui.Jobs[0].ListingFileName);
				Assert.Equal(NasmOutputFormats.Elf64, ui.Jobs[0].OutputFormat);
				Assert.True(ui.Jobs[0].EnableTasmCompatibilityMode);
				// The add dialog plus two edit dialogs: each call opened exactly one window.
				Assert.Equal(3, ui.Shown.Count);
			}
		}

		[Fact]
		public void OkWithAnEmptySourceFileIsRefused()
		{
			using (FormDriver ui = new FormDriver())
			{
				// Trace: OK on the empty dialog opens the refusal box, answered with OK; the
				// dialog is then the top window again and differs from the last one answered, so
				// it is answered a second time, with Cancel. That gives three entries in Shown.
				ui.Answer(FormDriver.Job("OK"), FormDriver.Click("OK"), FormDriver.Click("Cancel"));
				ui.Call("addSourceFilesButton_Click");

				// Shown[1] is the message box, in FormDriver's caption: text form.
				Assert.Equal("Focus.: You need to choose a source file goofy!", ui.Shown[1]);
				Assert.Equal(3, ui.Shown.Count);
				Assert.Empty(ui.Jobs);
			}
		}

		[Fact]
		public void UseBundledNasmWritesItInTheOutputFolderAndAssemblesThroughIt()
		{
			// The folder of the built program, where the bundled nasm.exe is written.
			string folder = System.IO.Path.GetDirectoryName(typeof(NasmBuddyForm).Assembly.Location);
			string workingFolder = Directory.GetCurrentDirectory();
			// Deleting first makes the byte check below prove the button wrote the file during
			// this test.
			File.Delete(System.IO.Path.Combine(folder, "nasm.exe"));
			// Started from another folder, the box must still name the nasm.exe that was written.
			Directory.SetCurrentDirectory(m_Dir);
			try
			{
				using (FormDriver ui = new FormDriver())
				{
					ui.Call("useBundledNasmButton_Click");

					// The generated Resources class is internal, so its nasm bytes are read by
					// reflection.
					byte[] bundled = (byte[])typeof(NasmBuddyForm).Assembly.GetType("NasmBuddy.Properties.Resources").GetProperty("nasm", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
					Assert.Equal(bundled, File.ReadAllBytes(System.IO.Path.Combine(folder, "nasm.exe")));
					// The working folder is now m_Dir, yet the box must hold the full path in the
					// program folder.
					Assert.Equal(System.IO.Path.Combine(folder, "nasm.exe"), ui.Field<TextBox>("nasmExecutableTextBox").Text);

					// The source holds one db 7, so an output file of exactly the byte 7 shows
					// nasm ran with the default Bin format.
					ui.Answer(FormDriver.Job("OK", "sourceFileTextBox", FormDriver.Write(Path("good.asm"), "db 7\n"), "outputFileTextBox", Path("good.bin")), FormDriver.Click("OK"));
					ui.Call("addSourceFilesButton_Click");
					ui.Call("assembleButton_Click");

					Assert.Equal("Done!: All files assemled!", ui.Shown[1]);
					Assert.Equal(new byte[] { 7 }, File.ReadAllBytes(Path("good.bin")));
				}
			}
			finally
			{
				Directory.SetCurrentDirectory(workingFolder);
			}
		}

		[Fact]
		public void SaveCloseAndOpenBringTheProjectBack()
		{
			string project = Path("project.nbs");
			using (FormDriver ui = new FormDriver())
			{
				// Four windows in order: two job dialogs, the font dialog for the include paths
				// box, then the save dialog, since no file name is known yet.
				ui.Answer(
					FormDriver.Job("OK", "sourceFileTextBox", "a.asm", "outputFileTextBox", "a.o", "listingFileTextBox", "a.lst", "outputFormatComboBox", NasmOutputFormats.Win64, "optimizationLevelComboBox", NasmOptimizationLevels.O1, "tasmCompatibilityModeCheckBox", true),
					FormDriver.Job("OK", "sourceFileTextBox", "b.asm"),
					FormDriver.FontSize("20"),
					FormDriver.File(project));
				ui.Call("addSourceFilesButton_Click");
				ui.Call("addSourceFilesButton_Click");
				ui.Field<RichTextBox>("includeFileSearchPathsRichTextBox").Text = "/inc/one\n/inc/two";
				ui.Call("changeIncludePathFontButton_Click");
				ui.Call("saveToolStripMenuItem_Click");

				// Nothing changed since the save: Close asks nothing.
				ui.Call("closeToolStripMenuItem_Click");
				// Still four: Close opened no window, so the save left nothing unsaved.
				Assert.Equal(4, ui.Shown.Count);
				Assert.Empty(ui.Jobs);
				Assert.Equal("", ui.Field<RichTextBox>("includeFileSearchPathsRichTextBox").Text);

				// A different font first, so the size 20 checked later can only come from the
				// file.
				ui.Field<RichTextBox>("includeFileSearchPathsRichTextBox").Font = new System.Drawing.Font("DejaVu Sans", 9);
				ui.Answer(FormDriver.File(project));
				ui.Call("openToolStripMenuItem_Click");

				Assert.Equal(5, ui.Shown.Count);
				Assert.Equal(2, ui.Jobs.Count);
				NasmJobDiscription a = ui.Jobs[0], b = ui.Jobs[1];
				Assert.Equal(new object[] { "a.asm", "a.o", "a.lst", NasmOutputFormats.Win64, NasmOptimizationLevels.O1, true }, new object[] { a.AssemblyFileName, a.OutputFileName, a.ListingFileName, a.OutputFormat, a.OptimizationLevel, a.EnableTasmCompatibilityMode });
				Assert.Equal(new object[] { "b.asm", "", "", NasmOutputFormats.Bin, NasmOptimizationLevels.Ox, false }, new object[] { b.AssemblyFileName, b.OutputFileName, b.ListingFileName, b.OutputFormat, b.OptimizationLevel, b.EnableTasmCompatibilityMode });
				Assert.Equal("b.asm", ui.Field<TreeView>("sourceFilesTreeView").Nodes[1].Text);
				// Each path comes back as its own line, each ending with a newline.
				Assert.Equal("/inc/one\n/inc/two\n", ui.Field<RichTextBox>("includeFileSearchPathsRichTextBox").Text);
				Assert.Equal(20, ui.Field<RichTextBox>("includeFileSearchPathsRichTextBox").Font.Size);
				Assert.False(ui.Field<bool>("m_NeedsSaving"));
			}
		}

		[Fact]
		public void SaveAsLeavesTheFileOfPlainSaveAsItWas()
		{
			using (FormDriver ui = new FormDriver())
			{
				// The first answer serves the first Save, which has no file name yet; the second
				// serves Save As.
				ui.Answer(FormDriver.File(Path("first.nbs")), FormDriver.File(Path("copy.nbs")));
				Drop(ui, "a.asm");
				ui.Call("saveToolStripMenuItem_Click");
				byte[] first = File.ReadAllBytes(Path("first.nbs"));

				Drop(ui, "b.asm");
				ui.Call("saveAsToolStripMenuItem_Click");
				Assert.Equal(first, File.ReadAllBytes(Path("first.nbs")));
				Assert.NotEqual(first, File.ReadAllBytes(Path("copy.nbs")));

				// Plain Save still writes first.nbs, now holding both files, so it matches
				// copy.nbs; it opens no dialog, which leaves Shown at two.
				ui.Call("saveToolStripMenuItem_Click");
				Assert.Equal(File.ReadAllBytes(Path("copy.nbs")), File.ReadAllBytes(Path("first.nbs")));
				Assert.Equal(2, ui.Shown.Count);
			}
		}

		[Fact]
		public void OpeningAFileThatIsNotAProjectShowsTheError()
		{
			using (FormDriver ui = new FormDriver())
			{
				// A file that is not a project goes to the open dialog; the OK answers the error
				// box that follows.
				ui.Answer(FormDriver.File(FormDriver.Write(Path("text.nbs"), "no")), FormDriver.Click("OK"));
				ui.Call("openToolStripMenuItem_Click");

				Assert.StartsWith("Error!: ", ui.Shown[1]);
			}
		}

		[Fact]
		public void DroppedFilesBecomeJobsWithDefaultSettings()
		{
			using (FormDriver ui = new FormDriver())
			{
				// A plain-text drag, not a file drop: DragEnter must refuse it by setting Effect
				// to None.
				DragEventArgs text = new DragEventArgs(new DataObject(DataFormats.Text, "a.asm"), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
				ui.Call("sourceFilesTreeView_DragEnter", text);
				Assert.Equal(DragDropEffects.None, text.Effect);

				Drop(ui, "a.asm", "b.asm");

				Assert.Equal("b.asm", ui.Field<TreeView>("sourceFilesTreeView").Nodes[1].Text);
				Assert.Equal(new[] { "a.asm", "b.asm" }, ui.Jobs.ConvertAll(j => j.AssemblyFileName));
				Assert.Equal(NasmOutputFormats.Bin, ui.Jobs[1].OutputFormat);

				ui.Answer(FormDriver.Click("No"));
				ui.Call("closeToolStripMenuItem_Click");
				// After No, the question is the only window: no save dialog follows.
				Assert.Equal(new[] { "Don't loose your job!: Save current job before closing?" }, ui.Shown);
			}
		}

		[Fact]
		public void RightClickRemovesAFileAfterYesOnly()
		{
			using (FormDriver ui = new FormDriver())
			{
				Drop(ui, "a.asm", "b.asm");

				ui.Answer(FormDriver.Click("No"));
				Click(ui, 0, MouseButtons.Right);
				Assert.Equal(2, ui.Jobs.Count);

				ui.Answer(FormDriver.Click("Yes"));
				Click(ui, 0, MouseButtons.Right);
				// Removing the first node moves b.asm to index 0 in both the tree and the jobs,
				// which stay in step.
				Assert.Equal("b.asm", ui.Field<TreeView>("sourceFilesTreeView").Nodes[0].Text);
				Assert.Equal("b.asm", ui.Jobs[0].AssemblyFileName);
				Assert.Single(ui.Jobs);
			}
		}

		[Fact]
		public void AssembleRefusesWithoutNasmFilesOrAnExistingNasm()
		{
			using (FormDriver ui = new FormDriver())
			{
				// Three refusals, each a message box closed by OK, compared in order at the end.
				ui.Answer(FormDriver.Click("OK"), FormDriver.Click("OK"), FormDriver.Click("OK"));
				ui.Call("assembleButton_Click");
				ui.Field<TextBox>("nasmExecutableTextBox").Text = "/usr/bin/nasm";
				// With a nasm named but no files, the file check comes next.
				ui.Call("assembleButton_Click");
				// A name in the empty temp folder, so only the existence check is left to fail.
				ui.Field<TextBox>("nasmExecutableTextBox").Text = Path("nasm");
				Drop(ui, "a.asm");
				ui.Call("assembleButton_Click");

				Assert.Equal(new[] { "Focus.: You need to choose the nasm executable to use goofy!", "Focus.: You need to choose one or more files to assemble goofy!", "Error!: " + Path("nasm") + " does not exist!" }, ui.Shown);
			}
		}

		[Fact]
		public void AssembleRunsEveryJobWithTheIncludePathsAndShowsTheErrors()
		{
			// value.inc exists only in inc, so main.asm assembles only if that folder is passed
			// with -I.
			Directory.CreateDirectory(Path("inc"));
			FormDriver.Write(Path("inc/value.inc"), "db 42\n");
			using (FormDriver ui = new FormDriver())
			{
				ui.Field<TextBox>("nasmExecutableTextBox").Text = "/usr/bin/nasm";
				// The leading blank line checks that empty lines are skipped rather than passed as
				// paths.
				ui.Field<RichTextBox>("includeFileSearchPathsRichTextBox").Text = "\n" + Path("inc");
				ui.Answer(FormDriver.Job("OK", "sourceFileTextBox", FormDriver.Write(Path("main.asm"), "%include \"value.inc\"\n"), "outputFileTextBox", Path("main.bin")), FormDriver.Click("OK"));
				ui.Call("addSourceFilesButton_Click");
				Drop(ui, FormDriver.Write(Path("bad.asm"), "mov ax,\n"));
				ui.Call("assembleButton_Click");

				// With errors present, the final message differs from the all-assembled one.
				Assert.Equal("Done!: Some files may not have assembled, check the errors and warnings...", ui.Shown[1]);
				Assert.Equal(new byte[] { 42 }, File.ReadAllBytes(Path("main.bin")));
				Assert.StartsWith(Path("bad.asm") + ":1: error:", ui.Field<RichTextBox>("errorsAndWarningsRichTextBox").Text);

				// A path taken out of the box is no longer passed; assembling saves nothing, so Close still asks.
				ui.Field<RichTextBox>("includeFileSearchPathsRichTextBox").Text = "";
				ui.Answer(FormDriver.Click("OK"), FormDriver.Click("No"));
				ui.Call("assembleButton_Click");
				// Now main.asm can't find value.inc, showing the earlier success came from the
				// path in the box.
				Assert.StartsWith(Path("main.asm") + ":1: error: unable to open include file", ui.Field<RichTextBox>("errorsAndWarningsRichTextBox").Text);
				ui.Call("closeToolStripMenuItem_Click");
				// Shown holds the job dialog, the two result boxes, then the save question.
				Assert.Equal("Don't loose your job!: Save current job before closing?", ui.Shown[3]);
			}
		}

		[Fact]
		public void ClearButtonsEmptyTheirBoxes()
		{
			using (FormDriver ui = new FormDriver())
			{
				Drop(ui, "a.asm");
				ui.Field<RichTextBox>("includeFileSearchPathsRichTextBox").Text = "/inc";
				ui.Field<RichTextBox>("errorsAndWarningsRichTextBox").Text = "error";

				ui.Call("clearSourceFilesButton_Click");
				ui.Call("clearIncludeFilePathsButton_Click");
				ui.Call("clearErrorsAndWarningsButton_Click");

				Assert.Empty(ui.Field<TreeView>("sourceFilesTreeView").Nodes);
				Assert.Empty(ui.Jobs);
				Assert.Equal("", ui.Field<RichTextBox>("includeFileSearchPathsRichTextBox").Text);
				Assert.Equal("", ui.Field<RichTextBox>("errorsAndWarningsRichTextBox").Text);
			}
		}

		[Fact]
		public void CloseAsksToSaveThenEmptiesTheWindowAndForgetsTheFileName()
		{
			using (FormDriver ui = new FormDriver())
			{
				// Yes to the save question leads to the save dialog, as no project file name
				// exists yet.
				ui.Answer(FormDriver.Job("OK", "sourceFileTextBox", "a.asm"), FormDriver.Click("Yes"), FormDriver.File(Path("closed.nbs")));
				ui.Call("addSourceFilesButton_Click");
				ui.Field<RichTextBox>("errorsAndWarningsRichTextBox").Text = "error";
				ui.Call("closeToolStripMenuItem_Click");

				Assert.Equal("Don't loose your job!: Save current job before closing?", ui.Shown[1]);
				Assert.True(File.Exists(Path("closed.nbs")));
				Assert.Empty(ui.Jobs);
				Assert.Equal("", ui.Field<RichTextBox>("errorsAndWarningsRichTextBox").Text);
				// Close also clears the current project file name.
				Assert.Null(ui.Field<string>("m_CurrentSaveFileName"));
			}
		}

		[Fact]
		public void ExitAndClosingTheWindowAskToSave()
		{
			using (FormDriver ui = new FormDriver())
			{
				ui.Answer(FormDriver.Job("OK", "sourceFileTextBox", "a.asm"), FormDriver.Click("Yes"), FormDriver.File(Path("closing.nbs")));
				ui.Call("addSourceFilesButton_Click");
				ui.Form.Close();

				Assert.Equal("Don't loose your job!: Save current job before closing?", ui.Shown[1]);
				Assert.True(File.Exists(Path("closing.nbs")));
			}
			// As in the program, Exit runs inside Application.Run: its quit message then ends that loop.
			using (FormDriver ui = new FormDriver())
			{
				ui.Answer(FormDriver.Job("OK", "sourceFileTextBox", "a.asm"), FormDriver.Click("Yes"), FormDriver.File(Path("exit.nbs")));
				ui.Form.BeginInvoke((Action)(() =>
				{
					ui.Call("addSourceFilesButton_Click");
					ui.Call("exitToolStripMenuItem_Click");
				}));
				Application.Run(ui.Form);

				Assert.Equal("Don't loose your job!: Save current job before quiting?", ui.Shown[1]);
				// Three windows: once the save had run, the form closing asked nothing more.
				Assert.Equal(3, ui.Shown.Count);
				Assert.True(File.Exists(Path("exit.nbs")));
				Assert.True(ui.Form.IsDisposed);
			}
		}

		[Fact]
		public void ChangeFontButtonsChangeTheirBoxesFont()
		{
			using (FormDriver ui = new FormDriver())
			{
				// A different size per button, so each box's size shows which dialog set it.
				ui.Answer(FormDriver.FontSize("20"), FormDriver.FontSize("22"), FormDriver.FontSize("24"));
				ui.Call("changeSourceFileFontButton_Click");
				ui.Call("changeIncludePathFontButton_Click");
				ui.Call("changeErrorsAndWarningsFontButton_Click");

				Assert.Equal(20, ui.Field<TreeView>("sourceFilesTreeView").Font.Size);
				Assert.Equal(22, ui.Field<RichTextBox>("includeFileSearchPathsRichTextBox").Font.Size);
				Assert.Equal(24, ui.Field<RichTextBox>("errorsAndWarningsRichTextBox").Font.Size);
			}
		}

		[Fact]
		public void BrowseAndAddAppendsTheChosenFolderAsALine()
		{
			using (FormDriver ui = new FormDriver())
			{
				// The text already ends in a newline and the result has exactly one between the
				// paths, so no blank line is added.
				ui.Field<RichTextBox>("includeFileSearchPathsRichTextBox").Text = "/inc\n";
				// HomeFolder picks the first child of the browser's root, expected below to be the
				// Personal folder.
				ui.Answer(FormDriver.HomeFolder());
				ui.Call("includeFileSearchPathsButton_Click");

				Assert.Equal("/inc\n" + Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\n", ui.Field<RichTextBox>("includeFileSearchPathsRichTextBox").Text);
			}
		}

		[Fact]
		public void ViewHelpFindsHelpTxtInTheWorkingFolderOnly()
		{
			string workingFolder = Directory.GetCurrentDirectory();
			try
			{
				using (FormDriver ui = new FormDriver())
				{
					// From the program folder, the first call must not show the not-found box; no
					// answer is queued yet, so any window it opens is closed.
					Directory.SetCurrentDirectory(System.IO.Path.GetDirectoryName(typeof(NasmBuddyForm).Assembly.Location));
					ui.Call("viewHelpToolStripMenuItem_Click");
					// From the empty temp folder the help file can't be found; the one answer
					// closes that box.
					Directory.SetCurrentDirectory(m_Dir);
					ui.Answer(FormDriver.Click("OK"));
					ui.Call("viewHelpToolStripMenuItem_Click");

					// Under Mono 6.8 the found file fails to open with "Access denied": see the README.
					Assert.Equal("File not found!: Could not find the help file!", ui.Shown[ui.Shown.Count - 1]);
					Assert.DoesNotContain("File not found!: Could not find the help file!", ui.Shown.GetRange(0, ui.Shown.Count - 1));
				}
			}
			finally
			{
				Directory.SetCurrentDirectory(workingFolder);
			}
		}

		[Fact]
		public void AboutBoxesShowNasmBuddyAndWhatTheChosenNasmSays()
		{
			using (FormDriver ui = new FormDriver())
			{
				string version = null;
				// Answers in order: the About NasmBuddy box, the refusal for an empty nasm box,
				// then the About nasm box, whose version label is read before clicking OK.
				ui.Answer(FormDriver.Click("OK"), FormDriver.Click("OK"), f => { version = f.Controls.Find("versionLabel", true)[0].Text; FormDriver.Click("OK")(f); });
				ui.Call("aboutNasmBuddyToolStripMenuItem_Click");
				// With the nasm box empty this only refuses, starting no process.
				ui.Call("aboutNasmToolStripMenuItem_Click");
				ui.Field<TextBox>("nasmExecutableTextBox").Text = "/usr/bin/nasm";
				ui.Call("aboutNasmToolStripMenuItem_Click");
				ui.Field<TextBox>("nasmExecutableTextBox").Text = Path("nasm");
				// A nasm that doesn't exist makes this fail; its error box has no answer left, so
				// FormDriver closes it.
				ui.Call("aboutNasmToolStripMenuItem_Click");

				Assert.Equal("About NasmBuddy", ui.Shown[0]);
				Assert.Equal("Focus.: You need to choose the nasm executable to use goofy!", ui.Shown[1]);
				Assert.StartsWith("NASM version ", version);
				Assert.StartsWith("Error!: ", ui.Shown[3]);
			}
		}
	}
}
