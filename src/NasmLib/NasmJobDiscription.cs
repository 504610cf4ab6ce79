using Lib;

namespace NasmLib
{
	/// <summary>
	/// One source file to assemble and how. File names not set are "", never null.
	/// </summary>
	public class NasmJobDiscription
	{
		DynamicArray<string> m_IncludeFileSearchPaths;

		public NasmJobDiscription() : this("")
		{
		}

		public NasmJobDiscription(string assemblyFileName)
		{
			AssemblyFileName = assemblyFileName;
			OutputFileName = "";
			ListingFileName = "";
			OutputFormat = NasmOutputFormats.Bin;
			OptimizationLevel = NasmOptimizationLevels.Ox;
			EnableTasmCompatibilityMode = false;
			m_IncludeFileSearchPaths = new DynamicArray<string>();
		}

		public string AssemblyFileName { get; set; }

		/// <summary>
		/// "" lets nasm name the output file itself.
		/// </summary>
		public string OutputFileName { get; set; }

		/// <summary>
		/// "" makes no listing file.
		/// </summary>
		public string ListingFileName { get; set; }

		public NasmOutputFormats OutputFormat { get; set; }

		public NasmOptimizationLevels OptimizationLevel { get; set; }

		public bool EnableTasmCompatibilityMode { get; set; }

		public string[] IncludeFileSearchPaths
		{
			get { return (string[])m_IncludeFileSearchPaths; }
		}

		/// <summary>
		/// A blank path (an empty line in the include paths box) adds nothing.
		/// </summary>
		public void AddIncludeFileSearchPath(string path)
		{
			if (path.Trim() != "")
			{
				m_IncludeFileSearchPaths[m_IncludeFileSearchPaths.Length] = path.Trim();
			}
		}

		public void ClearIncludeFileSearchPaths()
		{
			m_IncludeFileSearchPaths.Clear();
		}
	}
}
