/*
 * Shows the progress of a running task: a read-only task ID, the current file, a progress bar that
 * wraps around, and a Cancel button. Callers set TaskID and File, drive the bar with
 * ProcessBarClear and ProcessBarStep, and must call SetExecuter before Cancel can be clicked,
 * because the click handler calls Abort on the stored executer.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FoldersSync
{
	/// <summary>
	/// Summary description for ExecInfoFrm.
	/// </summary>
	public class ExecInfoFrm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox TaskIDBox;
		private System.Windows.Forms.TextBox FileBox;
		private System.Windows.Forms.ProgressBar ProcessBar;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		// my data
		private Executer mExecuter = null;
		/// <summary>
		/// Amount added per ProcessBarStep call, so with Maximum 100 the bar wraps after 100 calls.
		/// </summary>
		private int nStep = 1;

		public ExecInfoFrm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			ProcessBar.Maximum = 100;
			ProcessBar.Minimum = 0;
		}

		public void ProcessBarClear()
		{
			ProcessBar.Value = 0;
		}

		public void ProcessBarStep()
		{
			// Value + nStep must not pass Maximum, since ProgressBar rejects values above it. With
			// step 1 and Maximum 100 the value reaches exactly 100 and is reset.
			ProcessBar.Value += nStep;	
			if( ProcessBar.Value >= ProcessBar.Maximum )
			{
				ProcessBar.Value = ProcessBar.Minimum;
				BringToFront();
			}
		}

        // Task ID
		public string TaskID
		{
			set
			{
				TaskIDBox.Text = value;
			}
		}

        
		public string File
		{
			set
			{
				FileBox.Text = value;
			}
		}

		
		public void SetExecuter( ref Executer Exec) {
			mExecuter = Exec;
		}
		
		//-----------------
		// Clean up of resources
		//-----------------
		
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
        
		//-----------------
		// Massive initialization
		// Don't touch what you don't know!
		//-----------------

		private void InitializeComponent()
		{
			button1 = new System.Windows.Forms.Button();
			label1 = new System.Windows.Forms.Label();
			TaskIDBox = new System.Windows.Forms.TextBox();
			label2 = new System.Windows.Forms.Label();
			FileBox = new System.Windows.Forms.TextBox();
			ProcessBar = new System.Windows.Forms.ProgressBar();
			SuspendLayout();
			// 
			// button1
			// 
			button1.Location = new System.Drawing.Point(176, 112);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(60, 20);
			button1.TabIndex = 0;
			button1.Text = "Cancel";
			button1.Click += new System.EventHandler(button1_Click);
			// 
			// label1
			// 
			label1.Location = new System.Drawing.Point(8, 8);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(48, 16);
			label1.TabIndex = 1;
			label1.Text = "Task ID:";
			// 
			// TaskIDBox
			// 
			TaskIDBox.Location = new System.Drawing.Point(64, 8);
			TaskIDBox.Name = "TaskIDBox";
			TaskIDBox.ReadOnly = true;
			TaskIDBox.Size = new System.Drawing.Size(328, 20);
			TaskIDBox.TabIndex = 2;
			TaskIDBox.Text = "textBox1";
			// 
			// label2
			// 
			label2.Location = new System.Drawing.Point(16, 40);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(32, 16);
			label2.TabIndex = 3;
			label2.Text = "File:";
			// 
			// FileBox
			// 
			FileBox.Location = new System.Drawing.Point(64, 40);
			FileBox.Name = "FileBox";
			FileBox.ReadOnly = true;
			FileBox.Size = new System.Drawing.Size(328, 20);
			FileBox.TabIndex = 4;
			FileBox.Text = "textBox2";
			// 
			// ProcessBar
			// 
			ProcessBar.Location = new System.Drawing.Point(64, 72);
			ProcessBar.Name = "ProcessBar";
			ProcessBar.Size = new System.Drawing.Size(328, 16);
			ProcessBar.TabIndex = 5;
			// 
			// ExecInfoFrm
			// 
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(408, 142);
			ControlBox = false;
			Controls.Add(ProcessBar);
			Controls.Add(FileBox);
			Controls.Add(label2);
			Controls.Add(TaskIDBox);
			Controls.Add(label1);
			Controls.Add(button1);
			MaximizeBox = false;
			Name = "ExecInfoFrm";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "ExecInfoFrm";
			Load += new System.EventHandler(ExecInfoFrm_Load);
			ResumeLayout(false);
		}


		//-----------------
		// Callbacks
		//-----------------

		private void button1_Click(object sender, System.EventArgs e)
		{
			mExecuter.Abort();
			
			// The form is hidden rather than closed, so the same instance can be shown again.
			Hide();
		}
		
		private void CounterLbl_Click(object sender, System.EventArgs e)
		{
		}
		
		private void ExecInfoFrm_Load(object sender, System.EventArgs e)
		{
		
		}
	}
}
