/*
 * Edits one task of a task list in a dialog. The constructor copies the task into mEdit, fills the
 * controls and wires the folder boxes, tail buttons and duplication check to UpdateSecFolder,
 * which pushes those values into mEdit and shows the tail length and resulting secondary folder.
 * OK_Click validates the name and folders, copies every control into mEdit and then mEdit into the
 * caller's task; since OK has no DialogResult of its own, a failed check keeps the dialog open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FoldersSync
{
	/// <summary>
	/// Task dialog. It edits a copy of the task, with a FolderTail of its own, so Cancel leaves
	/// the task as it was; OK copies the settings back into the task.
	/// </summary>
	public class TaskOptionsFrm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label NameLabel;
		private System.Windows.Forms.TextBox NameBox;
		private System.Windows.Forms.Label CommentLabel;
		private System.Windows.Forms.TextBox CommentBox;
		private System.Windows.Forms.Label PrimFolderLabel;
		private System.Windows.Forms.TextBox PrimFolderBox;
		private System.Windows.Forms.Label BaseSecFolderLabel;
		private System.Windows.Forms.TextBox BaseSecFolderBox;
		private System.Windows.Forms.Label TailLabel;
		private System.Windows.Forms.TextBox TailLenBox;
		private System.Windows.Forms.Button IncTailBtn;
		private System.Windows.Forms.Button DecTailBtn;
		private System.Windows.Forms.CheckBox PreventDupCheck;
		private System.Windows.Forms.Label SecFolderLabel;
		private System.Windows.Forms.TextBox SecFolderBox;
		private System.Windows.Forms.Label InclCardLabel;
		private System.Windows.Forms.TextBox InclCardBox;
		private System.Windows.Forms.Label InclSubdirLabel;
		private System.Windows.Forms.TextBox InclSubdirBox;
		private System.Windows.Forms.Label ExclCardLabel;
		private System.Windows.Forms.TextBox ExclCardBox;
		private System.Windows.Forms.Label ExclSubdirLabel;
		private System.Windows.Forms.TextBox ExclSubdirBox;
		private System.Windows.Forms.GroupBox DirectionGroup;
		private System.Windows.Forms.RadioButton OneWayRadio;
		private System.Windows.Forms.RadioButton BouthRadio;
		private System.Windows.Forms.CheckBox AllowSecDelCheck;
		private System.Windows.Forms.CheckBox AllowPrimDelCheck;
		private System.Windows.Forms.CheckBox CheckSecChangedCheck;
		private System.Windows.Forms.CheckBox DistanceAbsentCheck;
		private System.Windows.Forms.GroupBox ScheduleGroup;
		private System.Windows.Forms.RadioButton NoAutoRadio;
		private System.Windows.Forms.RadioButton PeriodRadio;
		private System.Windows.Forms.ComboBox PeriodCombo;
		private System.Windows.Forms.RadioButton AtTimeRadio;
		private System.Windows.Forms.DateTimePicker TimePicker;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.Button Cancel;

		/// <summary>
		/// The caller's task; written only in OK_Click, through FillBy.
		/// </summary>
		private Task mTask;
		/// <summary>
		/// Searched only for a name clash in IsValid.
		/// </summary>
		private TasksArray mAllTasks;
		private Task mEdit = new Task();

		public TaskOptionsFrm(ref Task Tsk, ref TasksArray AllTasks, bool bNew)
		{
			InitializeComponent();
			mTask = Tsk;
			mAllTasks = AllTasks;
			mEdit.FillBy(Tsk);
			// FillBy is followed by a new tail, and only Len and PreventDup are copied into it.
			mEdit.mFolderTail = new FolderTail();
			mEdit.mFolderTail.Len = Tsk.mFolderTail.Len;
			mEdit.mFolderTail.PreventDup = Tsk.mFolderTail.PreventDup;

			Text = bNew ? "New Task" : "Edit Task";
			// Combo item i stands for AsTypeByIndex(i), the mapping OK_Click uses to read the
			// choice back; the list ends at the first enErr.
			for (int i = 0; TimePeriods.AsTypeByIndex(i) != TimePeriods.Type.enErr; i++)
				PeriodCombo.Items.Add(TimePeriods.AsStringByIndex(i));

			NameBox.Text = mEdit.Name;
			CommentBox.Text = mEdit.Comment;
			// Each of these three changes mEdit through UpdateSecFolder, so they are read from Tsk
			PrimFolderBox.Text = Tsk.PrimFolder;
			BaseSecFolderBox.Text = Tsk.BaseSecFolder;
			PreventDupCheck.Checked = Tsk.mFolderTail.PreventDup;
			InclCardBox.Text = mEdit.InclCard;
			InclSubdirBox.Text = mEdit.InclSubdir;
			ExclCardBox.Text = mEdit.ExclCard;
			ExclSubdirBox.Text = mEdit.ExclSubdir;
			OneWayRadio.Checked = (mEdit.Direction == Task.TDirection.OneWay);
			BouthRadio.Checked = (mEdit.Direction == Task.TDirection.Bouth);
			AllowSecDelCheck.Checked = mEdit.AllowSecDel;
			AllowPrimDelCheck.Checked = mEdit.AllowPrimDel;
			CheckSecChangedCheck.Checked = mEdit.bCheckSecondaryChanged;
			DistanceAbsentCheck.Checked = mEdit.bDistanceAbsent;
			NoAutoRadio.Checked = (mEdit.Autotype == Task.TAutoType.NoAuto);
			PeriodRadio.Checked = (mEdit.Autotype == Task.TAutoType.Peiod);
			AtTimeRadio.Checked = (mEdit.Autotype == Task.TAutoType.AtTime);
			PeriodCombo.SelectedIndex = TimePeriods.AsIndexByType(mEdit.SyncPeriod);
			// Only the time of day of mdtSync is shown; today's date is added to make a full
			// picker value.
			TimePicker.Value = DateTime.Today + mEdit.mdtSync.TimeOfDay;
			// Setting a box to the text it already has raises no TextChanged, so this call makes
			// sure the tail length and secondary folder show even if no event fired.
			UpdateSecFolder();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.NameLabel = new System.Windows.Forms.Label();
			this.NameBox = new System.Windows.Forms.TextBox();
			this.CommentLabel = new System.Windows.Forms.Label();
			this.CommentBox = new System.Windows.Forms.TextBox();
			this.PrimFolderLabel = new System.Windows.Forms.Label();
			this.PrimFolderBox = new System.Windows.Forms.TextBox();
			this.BaseSecFolderLabel = new System.Windows.Forms.Label();
			this.BaseSecFolderBox = new System.Windows.Forms.TextBox();
			this.TailLabel = new System.Windows.Forms.Label();
			this.TailLenBox = new System.Windows.Forms.TextBox();
			this.IncTailBtn = new System.Windows.Forms.Button();
			this.DecTailBtn = new System.Windows.Forms.Button();
			this.PreventDupCheck = new System.Windows.Forms.CheckBox();
			this.SecFolderLabel = new System.Windows.Forms.Label();
			this.SecFolderBox = new System.Windows.Forms.TextBox();
			this.InclCardLabel = new System.Windows.Forms.Label();
			this.InclCardBox = new System.Windows.Forms.TextBox();
			this.InclSubdirLabel = new System.Windows.Forms.Label();
			this.InclSubdirBox = new System.Windows.Forms.TextBox();
			this.ExclCardLabel = new System.Windows.Forms.Label();
			this.ExclCardBox = new System.Windows.Forms.TextBox();
			this.ExclSubdirLabel = new System.Windows.Forms.Label();
			this.ExclSubdirBox = new System.Windows.Forms.TextBox();
			this.DirectionGroup = new System.Windows.Forms.GroupBox();
			this.OneWayRadio = new System.Windows.Forms.RadioButton();
			this.BouthRadio = new System.Windows.Forms.RadioButton();
			this.AllowSecDelCheck = new System.Windows.Forms.CheckBox();
			this.AllowPrimDelCheck = new System.Windows.Forms.CheckBox();
			this.CheckSecChangedCheck = new System.Windows.Forms.CheckBox();
			this.DistanceAbsentCheck = new System.Windows.Forms.CheckBox();
			this.ScheduleGroup = new System.Windows.Forms.GroupBox();
			this.NoAutoRadio = new System.Windows.Forms.RadioButton();
			this.PeriodRadio = new System.Windows.Forms.RadioButton();
			this.PeriodCombo = new System.Windows.Forms.ComboBox();
			this.AtTimeRadio = new System.Windows.Forms.RadioButton();
			this.TimePicker = new System.Windows.Forms.DateTimePicker();
			this.OK = new System.Windows.Forms.Button();
			this.Cancel = new System.Windows.Forms.Button();
			this.DirectionGroup.SuspendLayout();
			this.ScheduleGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// Labels
			// 
			this.NameLabel.Location = new System.Drawing.Point(16, 16);
			this.NameLabel.Size = new System.Drawing.Size(128, 16);
			this.NameLabel.Text = "Task ID:";
			this.CommentLabel.Location = new System.Drawing.Point(16, 42);
			this.CommentLabel.Size = new System.Drawing.Size(128, 16);
			this.CommentLabel.Text = "Comment:";
			this.PrimFolderLabel.Location = new System.Drawing.Point(16, 74);
			this.PrimFolderLabel.Size = new System.Drawing.Size(128, 16);
			this.PrimFolderLabel.Text = "Primary folder:";
			this.BaseSecFolderLabel.Location = new System.Drawing.Point(16, 100);
			this.BaseSecFolderLabel.Size = new System.Drawing.Size(128, 16);
			this.BaseSecFolderLabel.Text = "Base secondary folder:";
			this.TailLabel.Location = new System.Drawing.Point(16, 126);
			this.TailLabel.Size = new System.Drawing.Size(128, 16);
			this.TailLabel.Text = "Folder tail length:";
			this.SecFolderLabel.Location = new System.Drawing.Point(16, 152);
			this.SecFolderLabel.Size = new System.Drawing.Size(128, 16);
			this.SecFolderLabel.Text = "Secondary folder:";
			this.InclCardLabel.Location = new System.Drawing.Point(16, 184);
			this.InclCardLabel.Size = new System.Drawing.Size(128, 16);
			this.InclCardLabel.Text = "Include files:";
			this.InclSubdirLabel.Location = new System.Drawing.Point(264, 184);
			this.InclSubdirLabel.Size = new System.Drawing.Size(112, 16);
			this.InclSubdirLabel.Text = "Include subfolders:";
			this.ExclCardLabel.Location = new System.Drawing.Point(16, 210);
			this.ExclCardLabel.Size = new System.Drawing.Size(128, 16);
			this.ExclCardLabel.Text = "Exclude files:";
			this.ExclSubdirLabel.Location = new System.Drawing.Point(264, 210);
			this.ExclSubdirLabel.Size = new System.Drawing.Size(112, 16);
			this.ExclSubdirLabel.Text = "Exclude subfolders:";
			// 
			// Text boxes
			// 
			this.NameBox.Location = new System.Drawing.Point(152, 14);
			this.NameBox.Size = new System.Drawing.Size(344, 20);
			this.NameBox.TabIndex = 0;
			this.CommentBox.Location = new System.Drawing.Point(152, 40);
			this.CommentBox.Size = new System.Drawing.Size(344, 20);
			this.CommentBox.TabIndex = 1;
			this.PrimFolderBox.Location = new System.Drawing.Point(152, 72);
			this.PrimFolderBox.Size = new System.Drawing.Size(344, 20);
			this.PrimFolderBox.TabIndex = 2;
			this.PrimFolderBox.TextChanged += new System.EventHandler(this.Folder_Changed);
			this.BaseSecFolderBox.Location = new System.Drawing.Point(152, 98);
			this.BaseSecFolderBox.Size = new System.Drawing.Size(344, 20);
			this.BaseSecFolderBox.TabIndex = 3;
			this.BaseSecFolderBox.TextChanged += new System.EventHandler(this.Folder_Changed);
			this.TailLenBox.Location = new System.Drawing.Point(152, 124);
			this.TailLenBox.ReadOnly = true;
			this.TailLenBox.Size = new System.Drawing.Size(32, 20);
			this.TailLenBox.TabStop = false;
			this.SecFolderBox.Location = new System.Drawing.Point(152, 150);
			this.SecFolderBox.ReadOnly = true;
			this.SecFolderBox.Size = new System.Drawing.Size(344, 20);
			this.SecFolderBox.TabStop = false;
			this.InclCardBox.Location = new System.Drawing.Point(152, 182);
			this.InclCardBox.Size = new System.Drawing.Size(104, 20);
			this.InclCardBox.TabIndex = 7;
			this.InclSubdirBox.Location = new System.Drawing.Point(384, 182);
			this.InclSubdirBox.Size = new System.Drawing.Size(112, 20);
			this.InclSubdirBox.TabIndex = 8;
			this.ExclCardBox.Location = new System.Drawing.Point(152, 208);
			this.ExclCardBox.Size = new System.Drawing.Size(104, 20);
			this.ExclCardBox.TabIndex = 9;
			this.ExclSubdirBox.Location = new System.Drawing.Point(384, 208);
			this.ExclSubdirBox.Size = new System.Drawing.Size(112, 20);
			this.ExclSubdirBox.TabIndex = 10;
			// 
			// Folder tail
			// 
			this.IncTailBtn.Location = new System.Drawing.Point(192, 124);
			this.IncTailBtn.Size = new System.Drawing.Size(24, 20);
			this.IncTailBtn.TabIndex = 4;
			this.IncTailBtn.Text = "+";
			this.IncTailBtn.Click += new System.EventHandler(this.IncTailBtn_Click);
			this.DecTailBtn.Location = new System.Drawing.Point(220, 124);
			this.DecTailBtn.Size = new System.Drawing.Size(24, 20);
			this.DecTailBtn.TabIndex = 5;
			this.DecTailBtn.Text = "-";
			this.DecTailBtn.Click += new System.EventHandler(this.DecTailBtn_Click);
			this.PreventDupCheck.Location = new System.Drawing.Point(264, 126);
			this.PreventDupCheck.Size = new System.Drawing.Size(232, 16);
			this.PreventDupCheck.TabIndex = 6;
			this.PreventDupCheck.Text = "Prevent duplication of the tail";
			this.PreventDupCheck.CheckedChanged += new System.EventHandler(this.Folder_Changed);
			// 
			// DirectionGroup
			// 
			this.OneWayRadio.Location = new System.Drawing.Point(12, 20);
			this.OneWayRadio.Size = new System.Drawing.Size(200, 16);
			this.OneWayRadio.Text = "Primary to secondary";
			this.BouthRadio.Location = new System.Drawing.Point(12, 42);
			this.BouthRadio.Size = new System.Drawing.Size(200, 16);
			this.BouthRadio.Text = "Both ways";
			this.DirectionGroup.Controls.Add(this.OneWayRadio);
			this.DirectionGroup.Controls.Add(this.BouthRadio);
			this.DirectionGroup.Location = new System.Drawing.Point(16, 240);
			this.DirectionGroup.Size = new System.Drawing.Size(232, 68);
			this.DirectionGroup.TabIndex = 11;
			this.DirectionGroup.Text = "Direction";
			// 
			// Check boxes
			// 
			this.AllowSecDelCheck.Location = new System.Drawing.Point(264, 244);
			this.AllowSecDelCheck.Size = new System.Drawing.Size(232, 16);
			this.AllowSecDelCheck.TabIndex = 12;
			this.AllowSecDelCheck.Text = "Allow deleting in the secondary folder";
			this.AllowPrimDelCheck.Location = new System.Drawing.Point(264, 266);
			this.AllowPrimDelCheck.Size = new System.Drawing.Size(232, 16);
			this.AllowPrimDelCheck.TabIndex = 13;
			this.AllowPrimDelCheck.Text = "Allow deleting in the primary folder";
			this.CheckSecChangedCheck.Location = new System.Drawing.Point(264, 288);
			this.CheckSecChangedCheck.Size = new System.Drawing.Size(232, 16);
			this.CheckSecChangedCheck.TabIndex = 14;
			this.CheckSecChangedCheck.Text = "Check changes in the secondary folder";
			this.DistanceAbsentCheck.Location = new System.Drawing.Point(264, 310);
			this.DistanceAbsentCheck.Size = new System.Drawing.Size(232, 16);
			this.DistanceAbsentCheck.TabIndex = 15;
			this.DistanceAbsentCheck.Text = "Warn when a folder is absent";
			// 
			// ScheduleGroup
			// 
			this.NoAutoRadio.Location = new System.Drawing.Point(12, 20);
			this.NoAutoRadio.Size = new System.Drawing.Size(200, 16);
			this.NoAutoRadio.Text = "No automatic run";
			this.PeriodRadio.Location = new System.Drawing.Point(12, 44);
			this.PeriodRadio.Size = new System.Drawing.Size(120, 16);
			this.PeriodRadio.Text = "Every";
			this.PeriodCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.PeriodCombo.Location = new System.Drawing.Point(136, 42);
			this.PeriodCombo.Size = new System.Drawing.Size(104, 21);
			this.AtTimeRadio.Location = new System.Drawing.Point(12, 70);
			this.AtTimeRadio.Size = new System.Drawing.Size(120, 16);
			this.AtTimeRadio.Text = "Every day at";
			this.TimePicker.CustomFormat = "HH:mm";
			this.TimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.TimePicker.Location = new System.Drawing.Point(136, 68);
			this.TimePicker.ShowUpDown = true;
			this.TimePicker.Size = new System.Drawing.Size(104, 20);
			this.ScheduleGroup.Controls.Add(this.NoAutoRadio);
			this.ScheduleGroup.Controls.Add(this.PeriodRadio);
			this.ScheduleGroup.Controls.Add(this.PeriodCombo);
			this.ScheduleGroup.Controls.Add(this.AtTimeRadio);
			this.ScheduleGroup.Controls.Add(this.TimePicker);
			this.ScheduleGroup.Location = new System.Drawing.Point(16, 332);
			this.ScheduleGroup.Size = new System.Drawing.Size(480, 96);
			this.ScheduleGroup.TabIndex = 16;
			this.ScheduleGroup.Text = "Schedule";
			// 
			// OK, Cancel
			// 
			this.OK.Location = new System.Drawing.Point(364, 440);
			this.OK.Size = new System.Drawing.Size(60, 20);
			this.OK.TabIndex = 17;
			this.OK.Text = "OK";
			this.OK.Click += new System.EventHandler(this.OK_Click);
			this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel.Location = new System.Drawing.Point(436, 440);
			this.Cancel.Size = new System.Drawing.Size(60, 20);
			this.Cancel.TabIndex = 18;
			this.Cancel.Text = "Cancel";
			// 
			// TaskOptionsFrm
			// 
			this.AcceptButton = this.OK;
			this.CancelButton = this.Cancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(512, 472);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.NameLabel, this.NameBox, this.CommentLabel, this.CommentBox,
				this.PrimFolderLabel, this.PrimFolderBox, this.BaseSecFolderLabel, this.BaseSecFolderBox,
				this.TailLabel, this.TailLenBox, this.IncTailBtn, this.DecTailBtn, this.PreventDupCheck,
				this.SecFolderLabel, this.SecFolderBox, this.InclCardLabel, this.InclCardBox,
				this.InclSubdirLabel, this.InclSubdirBox, this.ExclCardLabel, this.ExclCardBox,
				this.ExclSubdirLabel, this.ExclSubdirBox, this.DirectionGroup, this.AllowSecDelCheck,
				this.AllowPrimDelCheck, this.CheckSecChangedCheck, this.DistanceAbsentCheck,
				this.ScheduleGroup, this.OK, this.Cancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TaskOptionsFrm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.DirectionGroup.ResumeLayout(false);
			this.ScheduleGroup.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		// The secondary folder follows the primary folder, the base folder and the tail
		private void UpdateSecFolder()
		{
			// The inputs are stored in mEdit before its Len and SecFolder are read back for
			// display.
			mEdit.PrimFolder = PrimFolderBox.Text;
			mEdit.BaseSecFolder = BaseSecFolderBox.Text;
			mEdit.mFolderTail.PreventDup = PreventDupCheck.Checked;
			TailLenBox.Text = mEdit.mFolderTail.Len.ToString();
			SecFolderBox.Text = mEdit.SecFolder;
		}

		private void Folder_Changed(object sender, System.EventArgs e)
		{
			UpdateSecFolder();
		}

		private void IncTailBtn_Click(object sender, System.EventArgs e)
		{
			// The tail is changed with the primary folder text as typed; UpdateSecFolder then
			// shows the new length and folder.
			mEdit.mFolderTail.Inc(PrimFolderBox.Text);
			UpdateSecFolder();
		}

		private void DecTailBtn_Click(object sender, System.EventArgs e)
		{
			mEdit.mFolderTail.Dec(PrimFolderBox.Text);
			UpdateSecFolder();
		}

		/// <summary>
		/// Shows the message and returns false, so IsValid can end a check with return Refuse(...).
		/// </summary>
		private bool Refuse(string sMsg)
		{
			MessageBox.Show(this, sMsg, "Task", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return false;
		}

		private bool IsValid()
		{
			if (NameBox.Text.Trim() == "")
				return Refuse("The task needs a name.");
			// The task being edited is skipped by reference; the name match is exact and
			// untrimmed, so "Backup" and "Backup " count as different names.
			foreach (Task T in mAllTasks)
				if (T != mTask && T.Name == NameBox.Text)
					return Refuse("A task named \"" + NameBox.Text + "\" already exists.");
			if (PrimFolderBox.Text.Trim() == "")
				return Refuse("The primary folder is empty.");
			if (BaseSecFolderBox.Text.Trim() == "")
				return Refuse("The base secondary folder is empty.");
			return true;
		}

		private void OK_Click(object sender, System.EventArgs e)
		{
			if (!IsValid())
				return;
			// Refreshes mEdit from the folder boxes and duplication check before the rest is
			// copied.
			UpdateSecFolder();
			mEdit.Name = NameBox.Text;
			mEdit.Comment = CommentBox.Text;
			mEdit.InclCard = InclCardBox.Text;
			mEdit.InclSubdir = InclSubdirBox.Text;
			mEdit.ExclCard = ExclCardBox.Text;
			mEdit.ExclSubdir = ExclSubdirBox.Text;
			mEdit.Direction = BouthRadio.Checked ? Task.TDirection.Bouth : Task.TDirection.OneWay;
			mEdit.AllowSecDel = AllowSecDelCheck.Checked;
			mEdit.AllowPrimDel = AllowPrimDelCheck.Checked;
			mEdit.bCheckSecondaryChanged = CheckSecChangedCheck.Checked;
			mEdit.bDistanceAbsent = DistanceAbsentCheck.Checked;
			// If no schedule radio is checked, the task gets NoAuto.
			if (PeriodRadio.Checked)
				mEdit.Autotype = Task.TAutoType.Peiod;
			else if (AtTimeRadio.Checked)
				mEdit.Autotype = Task.TAutoType.AtTime;
			else
				mEdit.Autotype = Task.TAutoType.NoAuto;
			// The period is stored from the combo whichever schedule is chosen.
			mEdit.SyncPeriod = TimePeriods.AsTypeByIndex(PeriodCombo.SelectedIndex);
			// Only hour and minute are kept, on the fixed date in the code and with zero seconds,
			// so 14:37:59 is stored as 14:37:00.
			mEdit.mdtSync = new DateTime(2000, 1, 1, TimePicker.Value.Hour, TimePicker.Value.Minute, 0);
			// The caller's task changes only here, after validation.
			mTask.FillBy(mEdit);
			this.DialogResult = DialogResult.OK;
		}
	}
}
