/*
 * Three-button exit dialog whose DialogResult, set by a button or by the Closing handler, tells
 * the caller to hide, exit or do nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FoldersSync
{
	/// <summary>
	/// Asks on File/Exit: Hide returns OK, Cancel and the close box return Ignore, Exit returns Abort.
	/// </summary>
	public class ExitingFrm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label MsgLabel;
		private System.Windows.Forms.Button HideBtn;
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Button ExitBtn;

		public ExitingFrm()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.MsgLabel = new System.Windows.Forms.Label();
			this.HideBtn = new System.Windows.Forms.Button();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.ExitBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// MsgLabel
			// 
			this.MsgLabel.Location = new System.Drawing.Point(16, 16);
			this.MsgLabel.Name = "MsgLabel";
			this.MsgLabel.Size = new System.Drawing.Size(264, 32);
			this.MsgLabel.TabIndex = 3;
			this.MsgLabel.Text = "Hide the program to the system tray, where the tasks go on running, or exit?";
			// 
			// HideBtn
			// 
			this.HideBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.HideBtn.Location = new System.Drawing.Point(16, 56);
			this.HideBtn.Name = "HideBtn";
			this.HideBtn.Size = new System.Drawing.Size(80, 20);
			this.HideBtn.TabIndex = 0;
			this.HideBtn.Text = "Hide";
			// 
			// CancelBtn
			// 
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Ignore;
			this.CancelBtn.Location = new System.Drawing.Point(108, 56);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(80, 20);
			this.CancelBtn.TabIndex = 1;
			this.CancelBtn.Text = "Cancel";
			// 
			// ExitBtn
			// 
			this.ExitBtn.DialogResult = System.Windows.Forms.DialogResult.Abort;
			this.ExitBtn.Location = new System.Drawing.Point(200, 56);
			this.ExitBtn.Name = "ExitBtn";
			this.ExitBtn.Size = new System.Drawing.Size(80, 20);
			this.ExitBtn.TabIndex = 2;
			this.ExitBtn.Text = "Exit";
			// 
			// ExitingFrm
			// 
			this.AcceptButton = this.HideBtn;
			this.CancelButton = this.CancelBtn;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(296, 88);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Controls.Add(this.ExitBtn);
			this.Controls.Add(this.CancelBtn);
			this.Controls.Add(this.HideBtn);
			this.Controls.Add(this.MsgLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ExitingFrm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Exit";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ExitingFrm_Closing);
			this.ResumeLayout(false);
		}
		#endregion

		private void ExitingFrm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing with the close box leaves Cancel (or None), so it is turned into Ignore, the
			// same answer the Cancel button gives.
			if (this.DialogResult == DialogResult.None || this.DialogResult == DialogResult.Cancel)
				this.DialogResult = DialogResult.Ignore;
		}
	}
}
