/*
 * The constructor copies the current Options values into the boxes; OK_Click parses the boxes into
 * fresh IntParam objects built by the Options factories, so Options is untouched until both pass
 * validation.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FoldersSync
{
	/// <summary>
	/// Options dialog. OK stores the values in Options and persists them; a value out of range
	/// keeps the dialog open and stores nothing.
	/// </summary>
	public class OptionsFrm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label TryPeriodLabel;
		private System.Windows.Forms.TextBox TryPeriodBox;
		private System.Windows.Forms.Label LogLengthLabel;
		private System.Windows.Forms.TextBox LogLengthBox;
		private System.Windows.Forms.CheckBox DisableWarningsCheck;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.Button Cancel;

		public OptionsFrm()
		{
			InitializeComponent();
			TryPeriodBox.Text = Options.TryPeriod.Value.ToString();
			LogLengthBox.Text = Options.LogLength.Value.ToString();
			DisableWarningsCheck.Checked = Options.DisableWarnings;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.TryPeriodLabel = new System.Windows.Forms.Label();
			this.TryPeriodBox = new System.Windows.Forms.TextBox();
			this.LogLengthLabel = new System.Windows.Forms.Label();
			this.LogLengthBox = new System.Windows.Forms.TextBox();
			this.DisableWarningsCheck = new System.Windows.Forms.CheckBox();
			this.OK = new System.Windows.Forms.Button();
			this.Cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// TryPeriodLabel
			// 
			this.TryPeriodLabel.Location = new System.Drawing.Point(16, 16);
			this.TryPeriodLabel.Name = "TryPeriodLabel";
			this.TryPeriodLabel.Size = new System.Drawing.Size(200, 16);
			this.TryPeriodLabel.TabIndex = 0;
			this.TryPeriodLabel.Text = "Check the schedule every (minutes):";
			// 
			// TryPeriodBox
			// 
			this.TryPeriodBox.Location = new System.Drawing.Point(224, 14);
			this.TryPeriodBox.Name = "TryPeriodBox";
			this.TryPeriodBox.Size = new System.Drawing.Size(56, 20);
			this.TryPeriodBox.TabIndex = 1;
			// 
			// LogLengthLabel
			// 
			this.LogLengthLabel.Location = new System.Drawing.Point(16, 44);
			this.LogLengthLabel.Name = "LogLengthLabel";
			this.LogLengthLabel.Size = new System.Drawing.Size(200, 16);
			this.LogLengthLabel.TabIndex = 2;
			this.LogLengthLabel.Text = "Execution log length (lines):";
			// 
			// LogLengthBox
			// 
			this.LogLengthBox.Location = new System.Drawing.Point(224, 42);
			this.LogLengthBox.Name = "LogLengthBox";
			this.LogLengthBox.Size = new System.Drawing.Size(56, 20);
			this.LogLengthBox.TabIndex = 3;
			// 
			// DisableWarningsCheck
			// 
			this.DisableWarningsCheck.Location = new System.Drawing.Point(16, 72);
			this.DisableWarningsCheck.Name = "DisableWarningsCheck";
			this.DisableWarningsCheck.Size = new System.Drawing.Size(264, 16);
			this.DisableWarningsCheck.TabIndex = 4;
			this.DisableWarningsCheck.Text = "Disable warnings";
			// 
			// OK
			// 
			this.OK.Location = new System.Drawing.Point(148, 104);
			this.OK.Name = "OK";
			this.OK.Size = new System.Drawing.Size(60, 20);
			this.OK.TabIndex = 5;
			this.OK.Text = "OK";
			this.OK.Click += new System.EventHandler(this.OK_Click);
			// 
			// Cancel
			// 
			this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel.Location = new System.Drawing.Point(220, 104);
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new System.Drawing.Size(60, 20);
			this.Cancel.TabIndex = 6;
			this.Cancel.Text = "Cancel";
			// 
			// OptionsFrm
			// 
			this.AcceptButton = this.OK;
			this.CancelButton = this.Cancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(296, 136);
			this.Controls.Add(this.Cancel);
			this.Controls.Add(this.OK);
			this.Controls.Add(this.DisableWarningsCheck);
			this.Controls.Add(this.LogLengthBox);
			this.Controls.Add(this.LogLengthLabel);
			this.Controls.Add(this.TryPeriodBox);
			this.Controls.Add(this.TryPeriodLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsFrm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.ResumeLayout(false);
		}
		#endregion

		private void OK_Click(object sender, System.EventArgs e)
		{
			IntParam TryPeriod = Options.NewTryPeriod();
			IntParam LogLength = Options.NewLogLength();
			TryPeriod.Parse(TryPeriodBox.Text);
			LogLength.Parse(LogLengthBox.Text);
			// The OK button has no DialogResult, so returning here keeps the dialog open; the ||
			// skips the log length check when the try period check fails.
			if (!TryPeriod.ValidationShow("Check the schedule every (minutes)") ||
				!LogLength.ValidationShow("Execution log length (lines)"))
				return;
			// The objects themselves are replaced, so anything still holding the old IntParam
			// objects keeps the old values.
			Options.TryPeriod = TryPeriod;
			Options.LogLength = LogLength;
			Options.DisableWarnings = DisableWarningsCheck.Checked;
			Options.Persist();
			this.DialogResult = DialogResult.OK;
		}
	}
}
