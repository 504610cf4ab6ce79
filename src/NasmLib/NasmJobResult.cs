namespace NasmLib
{
	public class NasmJobResult
	{
		string m_ErrorsOrWarnings;

		public NasmJobResult(string errorsOrWarnings)
		{
			m_ErrorsOrWarnings = errorsOrWarnings.Trim();
		}

		/// <summary>
		/// What nasm wrote while assembling: its error and warning lines.
		/// </summary>
		public string ErrorsOrWarnings
		{
			get { return m_ErrorsOrWarnings; }
		}

		public bool HasErrorsOrWarnings
		{
			get { return m_ErrorsOrWarnings != ""; }
		}
	}
}
