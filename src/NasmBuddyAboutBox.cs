/*
 * A fixed-size dialog naming the program, with the running assembly's version filled in by the
 * constructor after layout; OK or Enter closes it.
 */
using System.Reflection;
using System.Windows.Forms;

namespace NasmBuddy
{
	public class NasmBuddyAboutBox : Form
	{
		#region Windows Generated

		private Label nameLabel;
		private Label versionLabel;
		private Label descriptionLabel;
		private Button okButton;

		public NasmBuddyAboutBox()
		{
			InitializeComponent();

			versionLabel.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
		}

		private void InitializeComponent()
		{
			this.nameLabel = new System.Windows.Forms.Label();
			this.versionLabel = new System.Windows.Forms.Label();
			this.descriptionLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// nameLabel
			// 
			this.nameLabel.AutoSize = true;
			this.nameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.nameLabel.ForeColor = System.Drawing.Color.Green;
			this.nameLabel.Location = new System.Drawing.Point(12, 9);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(125, 25);
			this.nameLabel.TabIndex = 0;
			this.nameLabel.Text = "NasmBuddy";
			// 
			// versionLabel
			// 
			this.versionLabel.AutoSize = true;
			this.versionLabel.Location = new System.Drawing.Point(14, 42);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new System.Drawing.Size(42, 13);
			this.versionLabel.TabIndex = 1;
			this.versionLabel.Text = "Version";
			// 
			// descriptionLabel
			// 
			this.descriptionLabel.AutoSize = true;
			this.descriptionLabel.ForeColor = System.Drawing.Color.Blue;
			this.descriptionLabel.Location = new System.Drawing.Point(14, 65);
			this.descriptionLabel.Name = "descriptionLabel";
			this.descriptionLabel.Size = new System.Drawing.Size(400, 13);
			this.descriptionLabel.TabIndex = 2;
			this.descriptionLabel.Text = "Assembles your source files with nasm, each with its own settings.";
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(357, 92);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 3;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// NasmBuddyAboutBox
			// 
			this.AcceptButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(444, 127);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.descriptionLabel);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.nameLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NasmBuddyAboutBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About NasmBuddy";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
