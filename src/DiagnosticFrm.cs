/*
 * Modal dialog that shows a diagnostic message under a heading chosen by its class, with a
 * checkbox the caller reads through DisableWarning after the dialog closes. The constructor builds
 * the controls before it sets the heading and text, because the controls exist only after
 * InitializeComponent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FoldersSync
{
	public class DiagnosticFrm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label Lable;
		private System.Windows.Forms.TextBox MsgBox;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.CheckBox DisableWarningCheck;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Stays false for fatal errors, because the constructor disables the checkbox, which
		/// starts unchecked.
		/// </summary>
		public bool DisableWarning
		{
			get { return DisableWarningCheck.Checked; }
		}
		public DiagnosticFrm(Diagnostic.TClass Cls, ref string sMsg)
		{
			InitializeComponent();
			// Any other class keeps the designer heading "Warning" and leaves the checkbox
			// enabled.
			switch (Cls)
			{
				case Diagnostic.TClass.FatalError:
					Lable.Text="Fatal Error";
					DisableWarningCheck.Enabled=false;
					break;
				case Diagnostic.TClass.Warning:
					Lable.Text="Warning";
					break;
			}
			MsgBox.Text=sMsg;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager rm=new System.Resources.ResourceManager(typeof(DiagnosticFrm));
			this.Lable = new System.Windows.Forms.Label();
			this.MsgBox = new System.Windows.Forms.TextBox();
			this.OK = new System.Windows.Forms.Button();
			this.DisableWarningCheck = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			this.Lable.Font = new System.Drawing.Font("Arial", 12, (System.Drawing.FontStyle.Bold), System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.Lable.Location = new System.Drawing.Point(8, 8);
			this.Lable.Name = "Lable";
			this.Lable.Size = new System.Drawing.Size(184, 24);
			this.Lable.TabIndex = 0;
			this.Lable.Text = "Warning";
			this.MsgBox.Location = new System.Drawing.Point(16, 40);
			this.MsgBox.Multiline = true;
			this.MsgBox.Name = "MsgBox";
			this.MsgBox.ReadOnly = true;
			this.MsgBox.Size = new System.Drawing.Size(320, 96);
			this.MsgBox.TabIndex = 2;
			this.MsgBox.Text = "textBox1";
			this.OK.Location = new System.Drawing.Point(272, 152);
			this.OK.Name = "OK";
			this.OK.Size = new System.Drawing.Size(60, 20);
			this.OK.TabIndex = 1;
			this.OK.Text = "OK";
			this.OK.Click += new System.EventHandler(this.OK_Click);
			this.DisableWarningCheck.Location = new System.Drawing.Point(16, 152);
			this.DisableWarningCheck.Name = "DisableWarningCheck";
			this.DisableWarningCheck.Size = new System.Drawing.Size(152, 16);
			this.DisableWarningCheck.TabIndex = 3;
			this.DisableWarningCheck.Text = "Disable this warning.";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(352, 182);
			this.Controls.Add(this.DisableWarningCheck);
			this.Controls.Add(this.OK);
			this.Controls.Add(this.MsgBox);
			this.Controls.Add(this.Lable);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, (System.Drawing.FontStyle.Regular), System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(rm.GetObject("$this.Icon")));
			this.Name = "DiagnosticFrm";
			this.Text = "Diagnostic";
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Setting DialogResult closes the form when it was opened with ShowDialog.
		/// </summary>
		private void OK_Click(object sender, System.EventArgs e)
		{
			this.DialogResult=DialogResult.OK;
		}
 
	}
}
