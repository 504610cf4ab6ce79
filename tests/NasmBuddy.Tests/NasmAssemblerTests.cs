/*
 * Runs the nasm executable at a fixed path on small sources written to a temporary folder, and
 * checks that each job option reaches the assembler. The options covered are output and listing
 * paths, include search paths, output format, optimization level and TASM mode. Each test builds a
 * job description, assembles it, then inspects the produced files or the reported error text.
 */
using System.IO;

using NasmLib;
using Xunit;

namespace NasmBuddy.Tests
{
	public class NasmAssemblerTests
	{
		NasmAssembler m_Nasm = new NasmAssembler("/usr/bin/nasm");
		/// <summary>
		/// xUnit makes a new instance for each test, so every test writes into its own fresh
		/// folder.
		/// </summary>
		string m_Dir = FormDriver.Temp();

		/// <summary>
		/// Writes the text under the given name in m_Dir and returns the full path, which tests use
		/// as the source and match in error text.
		/// </summary>
		string Source(string name, string text)
		{
			return FormDriver.Write(Path.Combine(m_Dir, name), text);
		}

		[Fact]
		public void GoodSourceGivesItsOutputAndListingFiles()
		{
			// The spaces in these file names check that paths reach nasm intact.
			NasmJobDiscription job = new NasmJobDiscription(Source("good file.asm", "mov ax, 1\n"));
			job.OutputFileName = Path.Combine(m_Dir, "out put.bin");
			job.ListingFileName = Path.Combine(m_Dir, "good.lst");

			NasmJobResult result = m_Nasm.Assemble(job);

			Assert.False(result.HasErrorsOrWarnings, result.ErrorsOrWarnings);
			// B8 01 00 is mov ax, 1 in nasm's default 16-bit flat binary output.
			Assert.Equal(new byte[] { 0xB8, 0x01, 0x00 }, File.ReadAllBytes(job.OutputFileName));
			Assert.Contains("mov ax, 1", File.ReadAllText(job.ListingFileName));
		}

		[Fact]
		public void BadSourceGivesNasmsErrorLine()
		{
			string source = Source("bad.asm", "nop\nmov ax,\n");

			NasmJobResult result = m_Nasm.Assemble(new NasmJobDiscription(source));

			Assert.True(result.HasErrorsOrWarnings);
			Assert.StartsWith(source + ":2: error:", result.ErrorsOrWarnings);
		}

		[Fact]
		public void IncludeIsFoundOnlyThroughItsSearchPath()
		{
			Directory.CreateDirectory(Path.Combine(m_Dir, "inc"));
			File.WriteAllText(Path.Combine(m_Dir, "inc", "value.inc"), "db 42\n");
			NasmJobDiscription job = new NasmJobDiscription(Source("main.asm", "%include \"value.inc\"\n"));
			job.OutputFileName = Path.Combine(m_Dir, "main.bin");

			// With no search path, value.inc in the inc folder is not found, so the assembly
			// fails.
			Assert.True(m_Nasm.Assemble(job).HasErrorsOrWarnings);

			// An empty path is added next to the real one, and the assembly must still succeed.
			job.AddIncludeFileSearchPath("");
			job.AddIncludeFileSearchPath(Path.Combine(m_Dir, "inc"));
			NasmJobResult result = m_Nasm.Assemble(job);

			Assert.False(result.HasErrorsOrWarnings, result.ErrorsOrWarnings);
			Assert.Equal(new byte[] { 42 }, File.ReadAllBytes(job.OutputFileName));
		}

		[Fact]
		public void OutputFormatReachesNasm()
		{
			NasmJobDiscription job = new NasmJobDiscription(Source("elf.asm", "nop\n"));
			job.OutputFileName = Path.Combine(m_Dir, "elf.o");
			job.OutputFormat = NasmOutputFormats.Elf32;

			NasmJobResult result = m_Nasm.Assemble(job);

			Assert.False(result.HasErrorsOrWarnings, result.ErrorsOrWarnings);
			// An ELF file starts with 7F 'E' 'L' 'F', and class byte 1 marks 32-bit.
			Assert.Equal(new byte[] { 0x7F, (byte)'E', (byte)'L', (byte)'F', 1 }, new BinaryReader(File.OpenRead(job.OutputFileName)).ReadBytes(5));
		}

		[Fact]
		public void OptimizationLevelAndTasmModeReachNasm()
		{
			// "ifdef" without % is accepted in TASM mode only; -O0 keeps the jump near (E9).
			NasmJobDiscription job = new NasmJobDiscription(Source("tasm.asm", "ifdef FOO\ndb 1\nelse\njmp x\nendif\nx:\n"));
			job.OutputFileName = Path.Combine(m_Dir, "tasm.bin");
			job.OptimizationLevel = NasmOptimizationLevels.O0;
			job.EnableTasmCompatibilityMode = true;

			m_Nasm.Assemble(job);

			// Label x directly follows the jump, so its 16-bit displacement is zero.
			Assert.Equal(new byte[] { 0xE9, 0, 0 }, File.ReadAllBytes(job.OutputFileName));
		}
	}
}
