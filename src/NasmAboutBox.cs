/*
 * A fixed-size dialog that shows what the given NasmAssembler reports as its version; OK, or
 * Enter, closes it.
 */
using System.Windows.Forms;

using NasmLib;

namespace NasmBuddy
{
	public class NasmAboutBox : Form
	{
		#region Windows Generated

		private Label versionLabel;
		private Button okButton;

		/// <summary>
		/// Throws when the nasm can't be started.
		/// </summary>
		public NasmAboutBox(NasmAssembler nasm)
		{
			InitializeComponent();

			versionLabel.Text = nasm.Version;
		}

		private void InitializeComponent()
		{
			this.versionLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// versionLabel
			// 
			this.versionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.versionLabel.ForeColor = System.Drawing.Color.Blue;
			this.versionLabel.Location = new System.Drawing.Point(12, 9);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new System.Drawing.Size(320, 60);
			this.versionLabel.TabIndex = 0;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(257, 72);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// NasmAboutBox
			// 
			this.AcceptButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(344, 107);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.versionLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NasmAboutBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About nasm";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
