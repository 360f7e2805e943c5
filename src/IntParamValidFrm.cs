using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FoldersSync
{
	/// <summary>
	/// Tells that a value is out of its range.
	/// </summary>
	public class IntParamValidFrm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label MsgLabel;
		private System.Windows.Forms.Button OK;

		public IntParamValidFrm(string sName, int nMin, int nMax, int nValue)
		{
			InitializeComponent();
			MsgLabel.Text = "The value of \"" + sName + "\" must be from " + nMin.ToString() +
				" to " + nMax.ToString() + ".\r\n" + nValue.ToString() + " is not in this range.";
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.MsgLabel = new System.Windows.Forms.Label();
			this.OK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// MsgLabel
			// 
			this.MsgLabel.Location = new System.Drawing.Point(16, 16);
			this.MsgLabel.Name = "MsgLabel";
			this.MsgLabel.Size = new System.Drawing.Size(288, 48);
			this.MsgLabel.TabIndex = 1;
			// 
			// OK
			// 
			this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OK.Location = new System.Drawing.Point(244, 72);
			this.OK.Name = "OK";
			this.OK.Size = new System.Drawing.Size(60, 20);
			this.OK.TabIndex = 0;
			this.OK.Text = "OK";
			// 
			// IntParamValidFrm
			// 
			this.AcceptButton = this.OK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(320, 104);
			this.Controls.Add(this.OK);
			this.Controls.Add(this.MsgLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "IntParamValidFrm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Invalid value";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
