using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Lib;
using NasmLib;
using Xunit;

// The tests share the working directory and one display: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NasmBuddy.Tests
{
	/// <summary>
	/// Shows a NasmBuddyForm, calls its private handlers as a click would, and answers the modal
	/// windows they open, in order, from a timer on the UI thread. A window with no answer left is
	/// closed, so a test that expects fewer windows fails instead of hanging. Shown lists every
	/// window answered, message boxes as "caption: text".
	/// </summary>
	class FormDriver : IDisposable
	{
		public NasmBuddyForm Form;
		public List<string> Shown;
		Queue<Action<Form>> m_Answers;
		Form m_Answered;
		Timer m_Timer;

		public FormDriver()
		{
			Form = new NasmBuddyForm();
			Form.Show();
			Shown = new List<string>();
			m_Answers = new Queue<Action<Form>>();
			m_Timer = new Timer();
			m_Timer.Interval = 50;
			m_Timer.Tick += Tick;
			m_Timer.Start();
		}

		public static string Temp()
		{
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			return dir;
		}

		public static string Write(string fileName, string text)
		{
			System.IO.File.WriteAllText(fileName, text);
			return fileName;
		}

		public void Answer(params Action<Form>[] answers)
		{
			foreach (Action<Form> answer in answers)
			{
				m_Answers.Enqueue(answer);
			}
		}

		public void Call(string handler, EventArgs e = null)
		{
			typeof(NasmBuddyForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, new object[] { Form, e ?? EventArgs.Empty });
		}

		public List<NasmJobDiscription> Jobs
		{
			get { return new List<NasmJobDiscription>(Field<AssociativeArray<TreeNode, NasmJobDiscription>>("m_TreeNodeJobs")); }
		}

		public T Field<T>(string name)
		{
			return (T)typeof(NasmBuddyForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
		}

		public static T Find<T>(Control parent, Func<T, bool> match) where T : Control
		{
			foreach (Control control in parent.Controls)
			{
				T found = control as T != null && match((T)control) ? (T)control : Find(control, match);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public static Action<Form> Click(string button)
		{
			return f => Find<Button>(f, b => b.Text == button).PerformClick();
		}

		/// <summary>
		/// Answers an open or save file dialog with a file name.
		/// </summary>
		public static Action<Form> File(string fileName)
		{
			return f =>
			{
				Find<ComboBox>(f, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
				Find<Button>(f, b => b.Text == "Save" || b.Text == "Open").PerformClick();
			};
		}

		public static Action<Form> FontSize(string size)
		{
			return f =>
			{
				Find<ListBox>(f, l => l.Items.Contains(size)).SelectedItem = size;
				Click("OK")(f);
			};
		}

		/// <summary>
		/// Answers a folder browser with the user's home folder.
		/// </summary>
		public static Action<Form> HomeFolder()
		{
			return f =>
			{
				TreeView folders = Find<TreeView>(f, t => true);
				folders.SelectedNode = folders.Nodes[0].Nodes[0];
				Click("OK")(f);
			};
		}

		/// <summary>
		/// Answers a job dialog: sets the named controls, then clicks the button.
		/// </summary>
		public static Action<Form> Job(string button, params object[] nameValuePairs)
		{
			return f =>
			{
				for (int i = 0; i < nameValuePairs.Length; i += 2)
				{
					Control control = f.Controls.Find((string)nameValuePairs[i], true)[0];
					if (control is ComboBox)
					{
						((ComboBox)control).SelectedItem = nameValuePairs[i + 1];
					}
					else if (control is CheckBox)
					{
						((CheckBox)control).Checked = (bool)nameValuePairs[i + 1];
					}
					else
					{
						control.Text = (string)nameValuePairs[i + 1];
					}
				}
				Click(button)(f);
			};
		}

		void Tick(object sender, EventArgs e)
		{
			Form top = null;
			foreach (Form f in Application.OpenForms)
			{
				if (f != Form && f.Visible)
				{
					top = f;
				}
			}
			if (top == null || top == m_Answered)
			{
				return;
			}
			m_Answered = top;

			FieldInfo text = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			Shown.Add(top.Text + (text != null ? ": " + text.GetValue(top) : ""));
			if (m_Answers.Count > 0)
			{
				// Run after this tick, so that a window the answer opens is answered too.
				top.BeginInvoke(m_Answers.Dequeue(), top);
			}
			else
			{
				top.Close();
			}
		}

		public void Dispose()
		{
			typeof(NasmBuddyForm).GetField("m_NeedsSaving", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Form, false);
			Form.Dispose();
			m_Timer.Dispose();
		}
	}
}
