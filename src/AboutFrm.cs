/*
 * Modal message box: the constructor lays out the fixed dialog, then puts the given text into its
 * label; OK closes it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FoldersSync
{
	/// <summary>
	/// About box showing the text it is given.
	/// </summary>
	public class AboutFrm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label AboutLabel;
		private System.Windows.Forms.Button OK;

		public AboutFrm(string sText)
		{
			InitializeComponent();
			// Runs after InitializeComponent, which creates the label.
			AboutLabel.Text = sText;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.AboutLabel = new System.Windows.Forms.Label();
			this.OK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// AboutLabel
			// 
			this.AboutLabel.Location = new System.Drawing.Point(16, 16);
			this.AboutLabel.Name = "AboutLabel";
			this.AboutLabel.Size = new System.Drawing.Size(288, 80);
			this.AboutLabel.TabIndex = 1;
			// 
			// OK
			// 
			this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OK.Location = new System.Drawing.Point(244, 104);
			this.OK.Name = "OK";
			this.OK.Size = new System.Drawing.Size(60, 20);
			this.OK.TabIndex = 0;
			this.OK.Text = "OK";
			// 
			// AboutFrm
			// 
			this.AcceptButton = this.OK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(320, 136);
			this.Controls.Add(this.OK);
			this.Controls.Add(this.AboutLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutFrm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
