using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace NasmLib
{
	/// <summary>
	/// Runs a nasm executable as a child process, once for each job.
	/// </summary>
	public class NasmAssembler
	{
		string m_Executable;

		/// <summary>
		/// A relative name such as "nasm.exe" is resolved against the working directory.
		/// </summary>
		public NasmAssembler(string executable)
		{
			m_Executable = Path.GetFullPath(executable);
		}

		/// <summary>
		/// What this nasm says of itself with -v. Throws when it can't be started.
		/// </summary>
		public string Version
		{
			get { return Run("-v").Trim(); }
		}

		public NasmJobResult Assemble(NasmJobDiscription job)
		{
			string arguments = "-f " + job.OutputFormat.ToString().ToLower() + " -" + job.OptimizationLevel;

			if (job.EnableTasmCompatibilityMode)
			{
				arguments += " -t";
			}

			foreach (string path in job.IncludeFileSearchPaths)
			{
				arguments += " -I " + Quote(path);
			}

			if (job.OutputFileName != "")
			{
				arguments += " -o " + Quote(job.OutputFileName);
			}

			if (job.ListingFileName != "")
			{
				arguments += " -l " + Quote(job.ListingFileName);
			}

			return new NasmJobResult(Run(arguments + " " + Quote(job.AssemblyFileName)));
		}

		static string Quote(string path)
		{
			return "\"" + path + "\"";
		}

		/// <summary>
		/// Returns all that nasm wrote, stderr then stdout, once it has ended.
		/// </summary>
		string Run(string arguments)
		{
			ProcessStartInfo info = new ProcessStartInfo(m_Executable, arguments);
			info.UseShellExecute = false;
			info.CreateNoWindow = true;
			info.RedirectStandardError = true;
			info.RedirectStandardOutput = true;

			using (Process nasm = Process.Start(info))
			{
				// stderr is read on another thread, so neither pipe can fill up and stall nasm.
				Task<string> errors = nasm.StandardError.ReadToEndAsync();
				string output = nasm.StandardOutput.ReadToEnd();
				nasm.WaitForExit();

				return errors.Result + output;
			}
		}
	}
}
