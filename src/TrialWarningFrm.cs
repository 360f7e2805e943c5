/*
 * Trial reminder dialog showing how many days the program has been used. Within the 30-day limit
 * the count appears at once and Ok is enabled. Past the limit Ok starts disabled, and a 200 ms
 * timer counts the box up from zero by one per tick. Ok is enabled when the count reaches the used
 * days or when the key button is clicked.
 */
namespace FoldersSync
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class TrialWarningFrm : System.Windows.Forms.Form
	{
		const int mnMaxDays = 30;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.TextBox DaysBox;
		private System.Windows.Forms.Button OrderNowBtn;
		private System.Windows.Forms.Button OkBtn;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		int mnDays;
		/// <summary>
		/// Starts at the default 0 and only the timer advances it; with 45 days it reaches 45 after
		/// 45 ticks, about nine seconds.
		/// </summary>
		int mnDaysCount;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Button btnEnterKey;

		public TrialWarningFrm(int nDays)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			mnDays = nDays;
			if (nDays > mnMaxDays)
			{
				OkBtn.Enabled = false;
				DaysBox.Text = mnDaysCount.ToString();
			}
			else
			{
				DaysBox.Text = mnDays.ToString();
			}
			// Started on both paths, but ticks change nothing when the days are within the limit.
			timer1.Start();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TrialWarningFrm));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.DaysBox = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.OrderNowBtn = new System.Windows.Forms.Button();
			this.OkBtn = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.btnEnterKey = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(56, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(224, 24);
			this.label1.TabIndex = 0;
			this.label1.Text = "Active Folder is a 30-day free to try product.";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(56, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "You used the porgram ";
			// 
			// DaysBox
			// 
			this.DaysBox.Location = new System.Drawing.Point(184, 30);
			this.DaysBox.Name = "DaysBox";
			this.DaysBox.ReadOnly = true;
			this.DaysBox.Size = new System.Drawing.Size(40, 20);
			this.DaysBox.TabIndex = 3;
			this.DaysBox.Text = "textBox1";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(240, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(32, 16);
			this.label3.TabIndex = 3;
			this.label3.Text = "days.";
			// 
			// OrderNowBtn
			// 
			this.OrderNowBtn.Location = new System.Drawing.Point(16, 64);
			this.OrderNowBtn.Name = "OrderNowBtn";
			this.OrderNowBtn.Size = new System.Drawing.Size(256, 24);
			this.OrderNowBtn.TabIndex = 1;
			this.OrderNowBtn.Text = "Order Now";
			this.OrderNowBtn.Click += new System.EventHandler(this.OrderNowBtn_Click);
			// 
			// OkBtn
			// 
			this.OkBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkBtn.Location = new System.Drawing.Point(200, 96);
			this.OkBtn.Name = "OkBtn";
			this.OkBtn.Size = new System.Drawing.Size(72, 20);
			this.OkBtn.TabIndex = 3;
			this.OkBtn.Text = "Ok";
			// 
			// pictureBox1
			// 
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 32);
			this.pictureBox1.TabIndex = 7;
			this.pictureBox1.TabStop = false;
			// 
			// timer1
			// 
			this.timer1.Interval = 200;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// btnEnterKey
			// 
			this.btnEnterKey.Location = new System.Drawing.Point(120, 96);
			this.btnEnterKey.Name = "btnEnterKey";
			this.btnEnterKey.Size = new System.Drawing.Size(72, 20);
			this.btnEnterKey.TabIndex = 2;
			this.btnEnterKey.Text = "Enter Key";
			this.btnEnterKey.Click += new System.EventHandler(this.btnEnterKey_Click);
			// 
			// TrialWarningFrm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(288, 128);
			this.ControlBox = false;
			this.Controls.Add(this.btnEnterKey);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.OkBtn);
			this.Controls.Add(this.OrderNowBtn);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.DaysBox);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "TrialWarningFrm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Active Folder";
			this.ResumeLayout(false);

		}
		#endregion

		private void OrderNowBtn_Click(object sender, System.EventArgs e)
		{
			RegInfo.OrderNow();
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if (mnDays > mnMaxDays)
			{
				if (mnDaysCount < mnDays)
				{
					mnDaysCount++;
					DaysBox.Text = mnDaysCount.ToString();
				}
				else
				{
					OkBtn.Enabled = true;
				}
			}
		}

		private void btnEnterKey_Click(object sender, System.EventArgs e)
		{
			RegInfo.EnterKey();
			// Enables Ok unconditionally once EnterKey returns.
			OkBtn.Enabled = true;
		}
	}
}
