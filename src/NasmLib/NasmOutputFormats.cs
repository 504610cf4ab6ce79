namespace NasmLib
{
	/// <summary>
	/// nasm's output formats (-f). The name in lower case is nasm's own. Project files store the
	/// value as an int, so new formats go at the end only.
	/// </summary>
	public enum NasmOutputFormats
	{
		Bin,
		Ith,
		Srec,
		Aout,
		Aoutb,
		Coff,
		Elf32,
		Elf64,
		Elfx32,
		As86,
		Obj,
		Win32,
		Win64,
		Ieee,
		Macho32,
		Macho64,
		Dbg
	}
}
