// STAND-IN: the nasm.exe bundled with NasmBuddy (the Properties.Resources.nasm resource).
// The real one is a Windows build of nasm that no registry serves and that would not run here.
// This program hands every argument on to the nasm found on PATH (Debian's), and passes on its
// stdout, stderr and exit code. It does nothing else.
using System;
using System.Diagnostics;

namespace NasmStandIn
{
	static class Program
	{
		static int Main(string[] args)
		{
			string arguments = "";
			foreach (string arg in args)
			{
				arguments += "\"" + arg.Replace("\"", "\\\"") + "\" ";
			}

			ProcessStartInfo info = new ProcessStartInfo("nasm", arguments);
			info.UseShellExecute = false;

			// Not redirected: nasm writes straight to this program's own stdout and stderr.
			using (Process nasm = Process.Start(info))
			{
				nasm.WaitForExit();
				return nasm.ExitCode;
			}
		}
	}
}
