/*
 * Runs the main window of a folder synchronization tool, which lives in the system tray. On Load
 * it reads the options and tasks, shows the tasks in a list view, and lets the user create, edit,
 * delete and run them from the menu, the toolbar and the tray icon. All tasks live in one static
 * TasksArray, sorted before display so that list rows and array indices match, and every create,
 * edit or delete is persisted at once. One timer starts at most one due scheduled task per tick
 * through the Executer. A 200 ms timer animates progress and reloads the shared log view when a
 * run ends. Closing from the title bar hides the window, File > Exit asks through a dialog, and
 * the tray's Exit ends the program directly.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Resources;

namespace FoldersSync
{
	/// <summary>
	/// Main window of the application.
	/// </summary>
	public class MainFrm : System.Windows.Forms.Form
	{
		private const int WM_MYRESTORE = 2000;

		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.ContextMenu contextMenu1;

		private System.Windows.Forms.MenuItem menuExitItem;

		private System.Windows.Forms.MenuItem menuOpenItem;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button HideBtn;
		private System.Windows.Forms.ListView TaskList;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem NewTaskMenu;
		private System.Windows.Forms.MenuItem HideMenu;
		private System.Windows.Forms.MenuItem ExitMenu;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton NewTaskTool;
		private System.Windows.Forms.ToolBarButton EditTool;
		private System.Windows.Forms.ToolBarButton DeleteTool;
		private System.Windows.Forms.ToolBarButton SyncTool;
		private System.Windows.Forms.ToolBarButton OptionsTool;
        private System.Windows.Forms.ToolBarButton RegNowTool;
		private System.Windows.Forms.ToolBarButton KeyTool;
		private System.Windows.Forms.ImageList TooImageList;
        /// <summary>
        /// Set by the tray's Exit so that MainFrm_Closing lets the close go through without the
        /// exit dialog.
        /// </summary>
        private bool mbExitInSilent;
		/// <summary>
		/// True when started with the StartUp argument; MainFrm_VisibleChanged clears it after
		/// hiding the window the first time.
		/// </summary>
		private bool mbHideOnStart;
		/// <summary>
		/// True only during ExitMenu_Click's call to Close, which makes MainFrm_Closing show the
		/// exit dialog instead of hiding.
		/// </summary>
		private bool mbExitWithDialog;
        private System.Windows.Forms.MenuItem menuItem9;
        private System.Windows.Forms.TextBox LogFileBox;
		private Executer mExec;
		private System.Windows.Forms.MenuItem OptionsMenu;
        private System.Windows.Forms.Timer mExecTimer;
        private System.Windows.Forms.MenuItem IndexMenu;
        private System.Windows.Forms.MenuItem AboutMenu;
        private System.Windows.Forms.MenuItem OrderNowMenu;
        private System.Windows.Forms.MenuItem EnterKeyMenu;
        private System.Windows.Forms.ProgressBar prgsBar;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.Timer mInfoTimer;
		/// <summary>
		/// Records that a run was started or seen, so that mInfoTimer_Tick resets the progress
		/// display and reloads the log once when the executer goes idle.
		/// </summary>
		private bool mbTskWasActive;

		private static TasksArray maAllTasks = new TasksArray();
		public static MainFrm MainFrmRef;

        public MainFrm(bool bHideOnStart)
		{
			mbHideOnStart = bHideOnStart;

			// Required for Windows Form Designer support
			//
			MainFrmRef = this;
			mExec = new Executer();

			InitializeComponent();

			// Created with the designer container, so Dispose releases the tray icon together with
			// the timers, image list and main menu.
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainFrm));
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.notifyIcon1.ContextMenu = this.contextMenu1;
			this.notifyIcon1.Text = this.Text;
			this.notifyIcon1.Visible = true;

			// Add the double-click event handler.
			this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
			this.notifyIcon1.Click += new System.EventHandler(this.notifyIcon1_Click);

			// The tray menu is built here rather than in InitializeComponent, and is attached to
			// the icon below once both items exist.
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuOpenItem = new System.Windows.Forms.MenuItem();
			this.menuExitItem = new System.Windows.Forms.MenuItem();

			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuOpenItem,
				this.menuExitItem});

			this.menuOpenItem.Index = 0;
			this.menuOpenItem.Text = "&Open";
			this.menuOpenItem.Click += new System.EventHandler(this.menuOpenItem_Click);

			this.menuExitItem.Index = 1;
			this.menuExitItem.Text = "E&xit";
			this.menuExitItem.Click += new System.EventHandler(this.menuExitItem_Click);

			this.notifyIcon1.ContextMenu = this.contextMenu1;
		}

		/// <summary>
		/// Saves the shared task array; it is static, so it needs no form instance.
		/// </summary>
		public static void PersistAllTasks()
		{
			maAllTasks.Persist();
		}

		/// <summary>
		/// Brings the window back from the tray or from minimized: state Normal first, then Show
		/// and Activate to bring it to the front.
		/// </summary>
		private void ShowNormal()
		{
			// A right click on the tray icon raises Click too, after its menu's Exit closed the form.
			if(IsDisposed) return;
			WindowState = System.Windows.Forms.FormWindowState.Normal;
			Show();
			Activate();
		}

		private void notifyIcon1_DoubleClick(
			System.Object Sender, System.EventArgs e)
		{
			ShowNormal();
		}

		private void notifyIcon1_Click(
			System.Object Sender, System.EventArgs e)
		{
			ShowNormal();
		}

		private void menuExitItem_Click(
			System.Object Sender, System.EventArgs e)
		{
			// The tray's Exit ends the program also while the window is shown.
			mbExitInSilent = true;
			Close();
		}

		private void menuOpenItem_Click(
			System.Object Sender, System.EventArgs e)
		{
			ShowNormal();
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFrm));
			this.HideBtn = new System.Windows.Forms.Button();
			this.TaskList = new System.Windows.Forms.ListView();
			this.LogFileBox = new System.Windows.Forms.TextBox();
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.NewTaskMenu = new System.Windows.Forms.MenuItem();
			this.HideMenu = new System.Windows.Forms.MenuItem();
			this.ExitMenu = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.OptionsMenu = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.IndexMenu = new System.Windows.Forms.MenuItem();
			this.AboutMenu = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.OrderNowMenu = new System.Windows.Forms.MenuItem();
			this.EnterKeyMenu = new System.Windows.Forms.MenuItem();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.NewTaskTool = new System.Windows.Forms.ToolBarButton();
			this.EditTool = new System.Windows.Forms.ToolBarButton();
			this.DeleteTool = new System.Windows.Forms.ToolBarButton();
			this.SyncTool = new System.Windows.Forms.ToolBarButton();
			this.OptionsTool = new System.Windows.Forms.ToolBarButton();
			this.RegNowTool = new System.Windows.Forms.ToolBarButton();
			this.KeyTool = new System.Windows.Forms.ToolBarButton();
			this.TooImageList = new System.Windows.Forms.ImageList(this.components);
			this.mExecTimer = new System.Windows.Forms.Timer(this.components);
			this.prgsBar = new System.Windows.Forms.ProgressBar();
			this.label1 = new System.Windows.Forms.Label();
			this.txtFileName = new System.Windows.Forms.TextBox();
			this.mInfoTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// HideBtn
			// 
			this.HideBtn.Location = new System.Drawing.Point(545, 399);
			this.HideBtn.Name = "HideBtn";
			this.HideBtn.Size = new System.Drawing.Size(81, 20);
			this.HideBtn.TabIndex = 5;
			this.HideBtn.Text = "Hide";
			this.HideBtn.Click += new System.EventHandler(this.HideBtn_Click);
			// 
			// TaskList
			// 
			this.TaskList.FullRowSelect = true;
			this.TaskList.Location = new System.Drawing.Point(12, 68);
			this.TaskList.MultiSelect = false;
			this.TaskList.Name = "TaskList";
			this.TaskList.Size = new System.Drawing.Size(614, 152);
			this.TaskList.TabIndex = 6;
			this.TaskList.UseCompatibleStateImageBehavior = false;
			this.TaskList.View = System.Windows.Forms.View.Details;
			this.TaskList.SelectedIndexChanged += new System.EventHandler(this.TaskList_SelectedIndexChanged);
			// 
			// LogFileBox
			// 
			this.LogFileBox.Location = new System.Drawing.Point(12, 228);
			this.LogFileBox.Multiline = true;
			this.LogFileBox.Name = "LogFileBox";
			this.LogFileBox.ReadOnly = true;
			this.LogFileBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.LogFileBox.Size = new System.Drawing.Size(614, 88);
			this.LogFileBox.TabIndex = 24;
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem5,
            this.menuItem6,
            this.menuItem9});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.NewTaskMenu,
            this.HideMenu,
            this.ExitMenu});
			this.menuItem1.Text = "&File";
			// 
			// NewTaskMenu
			// 
			this.NewTaskMenu.Index = 0;
			this.NewTaskMenu.Text = "&New Task";
			this.NewTaskMenu.Click += new System.EventHandler(this.NewTaskMenu_Click);
			// 
			// HideMenu
			// 
			this.HideMenu.Index = 1;
			this.HideMenu.Text = "&Hide to Sytem Tray";
			this.HideMenu.Click += new System.EventHandler(this.HideMenu_Click);
			// 
			// ExitMenu
			// 
			this.ExitMenu.Index = 2;
			this.ExitMenu.Text = "&Exit";
			this.ExitMenu.Click += new System.EventHandler(this.ExitMenu_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.OptionsMenu});
			this.menuItem5.Text = "&Tools";
			// 
			// OptionsMenu
			// 
			this.OptionsMenu.Index = 0;
			this.OptionsMenu.Text = "Options";
			this.OptionsMenu.Click += new System.EventHandler(this.OptionsMenu_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 2;
			this.menuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.IndexMenu,
            this.AboutMenu});
			this.menuItem6.Text = "Help";
			// 
			// IndexMenu
			// 
			this.IndexMenu.Index = 0;
			this.IndexMenu.Text = "Index";
			this.IndexMenu.Click += new System.EventHandler(this.IndexMenu_Click);
			// 
			// AboutMenu
			// 
			this.AboutMenu.Index = 1;
			this.AboutMenu.Text = "About";
			this.AboutMenu.Click += new System.EventHandler(this.AboutMenu_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 3;
			this.menuItem9.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.OrderNowMenu,
            this.EnterKeyMenu});
			this.menuItem9.Text = "Registration";
			// 
			// OrderNowMenu
			// 
			this.OrderNowMenu.Index = 0;
			this.OrderNowMenu.Text = "Order Now";
			this.OrderNowMenu.Click += new System.EventHandler(this.OrderNowMenu_Click);
			// 
			// EnterKeyMenu
			// 
			this.EnterKeyMenu.Index = 1;
			this.EnterKeyMenu.Text = "Enter Key";
			this.EnterKeyMenu.Click += new System.EventHandler(this.EnterKeyMenu_Click);
			// 
			// toolBar1
			// 
			this.toolBar1.AllowDrop = true;
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.NewTaskTool,
            this.EditTool,
            this.DeleteTool,
            this.SyncTool,
            this.OptionsTool,
            this.RegNowTool,
            this.KeyTool});
			this.toolBar1.ButtonSize = new System.Drawing.Size(56, 56);
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.TooImageList;
			this.toolBar1.Location = new System.Drawing.Point(12, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(622, 58);
			this.toolBar1.TabIndex = 25;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// NewTaskTool
			// 
			this.NewTaskTool.ImageIndex = 0;
			this.NewTaskTool.Name = "NewTaskTool";
			this.NewTaskTool.Text = "New Task";
			this.NewTaskTool.ToolTipText = "Create New Task";
			// 
			// EditTool
			// 
			this.EditTool.ImageIndex = 1;
			this.EditTool.Name = "EditTool";
			this.EditTool.Text = "Edit";
			this.EditTool.ToolTipText = "Edit selected task";
			// 
			// DeleteTool
			// 
			this.DeleteTool.ImageIndex = 2;
			this.DeleteTool.Name = "DeleteTool";
			this.DeleteTool.Text = "Delete";
			this.DeleteTool.ToolTipText = "Delete selected task";
			// 
			// SyncTool
			// 
			this.SyncTool.ImageIndex = 3;
			this.SyncTool.Name = "SyncTool";
			this.SyncTool.Text = "Synch";
			this.SyncTool.ToolTipText = "Synchronize now. Execute all active tasks.";
			// 
			// OptionsTool
			// 
			this.OptionsTool.ImageIndex = 4;
			this.OptionsTool.Name = "OptionsTool";
			this.OptionsTool.Text = "Options";
			this.OptionsTool.ToolTipText = "Options";
			// 
			// RegNowTool
			// 
			this.RegNowTool.ImageIndex = 5;
			this.RegNowTool.Name = "RegNowTool";
			this.RegNowTool.Text = "Reg Now";
			this.RegNowTool.ToolTipText = "Buy the product";
			// 
			// KeyTool
			// 
			this.KeyTool.ImageIndex = 6;
			this.KeyTool.Name = "KeyTool";
			this.KeyTool.Text = "Key";
			this.KeyTool.ToolTipText = "Enter register key";
			// 
			// TooImageList
			// 
			this.TooImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("TooImageList.ImageStream")));
			this.TooImageList.TransparentColor = System.Drawing.Color.White;
			this.TooImageList.Images.SetKeyName(0, "NewTask32x32.png");
			this.TooImageList.Images.SetKeyName(1, "Edit32x32.png");
			this.TooImageList.Images.SetKeyName(2, "Delete32x32.png");
			this.TooImageList.Images.SetKeyName(3, "Sync32x32.png");
			this.TooImageList.Images.SetKeyName(4, "Options32x32.png");
			this.TooImageList.Images.SetKeyName(5, "RegNow32x32.png");
			this.TooImageList.Images.SetKeyName(6, "Key32x32.png");
			this.TooImageList.Images.SetKeyName(7, "");
			this.TooImageList.Images.SetKeyName(8, "");
			// 
			// mExecTimer
			// 
			this.mExecTimer.Enabled = true;
			this.mExecTimer.Tick += new System.EventHandler(this.mExecTimer_Tick);
			// 
			// prgsBar
			// 
			this.prgsBar.Location = new System.Drawing.Point(16, 372);
			this.prgsBar.Name = "prgsBar";
			this.prgsBar.Size = new System.Drawing.Size(609, 16);
			this.prgsBar.TabIndex = 26;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(17, 349);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(26, 13);
			this.label1.TabIndex = 27;
			this.label1.Text = "File:";
			// 
			// txtFileName
			// 
			this.txtFileName.Location = new System.Drawing.Point(47, 345);
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.ReadOnly = true;
			this.txtFileName.Size = new System.Drawing.Size(578, 20);
			this.txtFileName.TabIndex = 28;
			// 
			// mInfoTimer
			// 
			this.mInfoTimer.Enabled = true;
			this.mInfoTimer.Interval = 200;
			this.mInfoTimer.Tick += new System.EventHandler(this.mInfoTimer_Tick);
			// 
			// MainFrm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(634, 427);
			this.Controls.Add(this.txtFileName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.prgsBar);
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.LogFileBox);
			this.Controls.Add(this.HideBtn);
			this.Controls.Add(this.TaskList);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "MainFrm";
			this.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Alive Folders";
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.SizeChanged += new System.EventHandler(this.MainFrm_SizeChanged);
			this.Activated += new System.EventHandler(this.MainFrm_Activated);
			this.VisibleChanged += new System.EventHandler(this.MainFrm_VisibleChanged);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainFrm_Closing);
			this.Load += new System.EventHandler(this.MainFrm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
        static void Main(string[] args)
		{
			// A named mutex taken with a zero timeout stops a second copy from starting, because
			// WaitOne returns false at once when another process owns it.
			bool bHide = false;
			Mutex MyMutex = new Mutex(false, "AliveFolders.MyMutex"); 
			if(!MyMutex.WaitOne(0, false))
			{
				MessageBox.Show("AliveFolders is already running.","AliveFolders",
					MessageBoxButtons.OK, MessageBoxIcon.Warning); 
				return;
			}

			// Only an exact, case-sensitive StartUp as the first argument starts the program
			// hidden in the tray.
			if(args.Length > 0 && args[0] == "StartUp")
				bHide = true;

			RegInfo.Init(15,2);
			Application.Run(new MainFrm(bHide));
			// Keeps the mutex reachable until Application.Run returns, so it is not collected and
			// released while the window is open.
			GC.KeepAlive(MyMutex);
		}

		/// <summary>
		/// Options and tasks are loaded before the list is filled. The exec timer starts here at
		/// 500 ms, and only DoOpenOptions switches it to the configured period.
		/// </summary>
		private void MainFrm_Load(object sender, System.EventArgs e)
		{
			Text = Options.ProdjectName;
			Options.Fatch();

			maAllTasks.Fetch();

			InitListColumns();
			TasksToList();

			EnableToolBarButtons();

			ShowLog("", "Started.");

			// InitializeComponent leaves the window Minimized, so here it is either hidden at once
			// or raised to Normal.
			if(mbHideOnStart)
				Hide();
			else
                WindowState = System.Windows.Forms.FormWindowState.Normal;

			mExecTimer.Interval = 500;
			mExecTimer.Start();

			TryRemoveOrderControls();
		}

		/// <summary>
		/// For a registered copy, hides the two order buttons and disposes the Registration menu,
		/// which removes it from the main menu. It runs again after a key is entered.
		/// </summary>
		private void TryRemoveOrderControls()
		{
			if(!RegInfo.Trial)
			{
				RegNowTool.Visible = false;
				KeyTool.Visible = false;
                menuItem9.Dispose();
			}
		}


		private void AddColumn(string sName, int nWidth)
		{
			ColumnHeader col = new ColumnHeader();
			col.Text = sName;
			col.Width = nWidth;
			TaskList.Columns.Add(col);
		}

		private void InitListColumns()
		{
			AddColumn("Task ID", 90);
			AddColumn("Primary Folder", 140);
			AddColumn("Secondary Folder", 140);
			AddColumn("Incl.", 60);
			AddColumn("Incl. Sub", 60);
			AddColumn("Excl.", 60);
			AddColumn("Excl. Sub", 60);
		}

		/// <summary>
		/// Sorting before filling keeps row i equal to maAllTasks[i], and DoEditTask, DoDeleteTask
		/// and DoExecute map the selected row straight to that index. Clearing the items also drops
		/// the selection.
		/// </summary>
		private void TasksToList()
		{
			TaskList.Items.Clear();
			maAllTasks.Sort();
			for(int i = 0; i < maAllTasks.Count; i++)
			{
				TaskList.Items.Insert(i,((Task)maAllTasks[i]).Name );
				TaskList.Items[i].SubItems.Add(((Task)maAllTasks[i]).PrimFolder);
				TaskList.Items[i].SubItems.Add(((Task)maAllTasks[i]).SecFolder);
				TaskList.Items[i].SubItems.Add(((Task)maAllTasks[i]).InclCard);
				TaskList.Items[i].SubItems.Add(((Task)maAllTasks[i]).InclSubdir);
				TaskList.Items[i].SubItems.Add(((Task)maAllTasks[i]).ExclCard);
				TaskList.Items[i].SubItems.Add(((Task)maAllTasks[i]).ExclSubdir);
			}

		}

		/// <summary>
		/// OK from ExitingFrm cancels the close and hides the window; Ignore cancels it and keeps
		/// the window. Any other result logs the end, stops scheduling and removes the tray icon,
		/// so the close completes.
		/// </summary>
		private void DoExit(System.ComponentModel.CancelEventArgs e)
		{
			DialogResult res;
			ExitingFrm ExitFrm = new ExitingFrm();

			res = ExitFrm.ShowDialog();
			if(res == DialogResult.OK)
			{
				e.Cancel = true;
				Hide();
			}
			else if(res == DialogResult.Ignore)
			{
				e.Cancel = true;
			}
			else
			{
				ShowLog("", "Ended.");
				mExecTimer.Stop();
				notifyIcon1.Visible = false;
			}
		}

		/// <summary>
		/// Checks in order: a hidden window, a minimized window, the tray's Exit, then File &gt;
		/// Exit. Any other close, such as the title bar button, is cancelled and the window hidden.
		/// </summary>
		private void MainFrm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A tray icon still shown when the form closes keeps Mono from ending; DoExit removes it too.
			if(!Visible) { notifyIcon1.Visible = false; return; }

			if(WindowState == System.Windows.Forms.FormWindowState.Minimized)
				return;

			if(mbExitInSilent)
			{
				notifyIcon1.Visible = false;
				return;
			}

			if(mbExitWithDialog)
			{
				DoExit(e);
			}
			else
			{				
				e.Cancel = true;
				DoHide();
			}
		}

		private void RulesCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		private void AddBtn_Click(object sender, System.EventArgs e)
		{
			DoNewTask();
		}

		private void NewTaskMenu_Click(object sender, System.EventArgs e)
		{
			DoNewTask();
		}

		/// <summary>
		/// Returns the lowest unused name from Task_1 to Task_999, scanning every task for each
		/// candidate; with Task_1 and Task_3 taken it returns Task_2. If all are taken it returns
		/// Task_1000 without checking it.
		/// </summary>
		private string GetNewTaskID()
		{
			for(int i = 1; i < 1000; i++)
			{
				bool Found = false;
				string TaskID = "Task_" + i.ToString();
				for(int j = 0; j < maAllTasks.Count; j++)
					if( ((Task)maAllTasks[j]).Name == TaskID )
						Found = true;
				if(!Found)
					return TaskID;
			}

			return "Task_1000";
		}

		/// <summary>
		/// Nothing is added or saved unless the dialog returns OK. After the rebuild the new task
		/// sits at its sorted position.
		/// </summary>
		private void DoNewTask()
		{
			Task Tsk;
			Tsk = new Task();
			Tsk.Name = GetNewTaskID();
			TaskOptionsFrm TaskFrm = new TaskOptionsFrm(ref Tsk, ref maAllTasks, true);
			if(TaskFrm.ShowDialog(this) == DialogResult.OK)
			{
				maAllTasks.Add(Tsk);
				maAllTasks.Persist();
				TasksToList();
				ShowLog(Tsk.Name, "The task was created.");
			}
		}

		/// <summary>
		/// IsEditNow makes mExecTimer_Tick skip this task while the dialog is open, and it is
		/// cleared whatever the dialog returns. Whatever object comes back through ref is stored at
		/// the same index.
		/// </summary>
		private void DoEditTask()
		{
			if(TaskList.SelectedItems.Count == 0)
				return;

			int Ind = TaskList.SelectedIndices[0];
			Task Tsk;
			Tsk = (Task)maAllTasks[Ind];
			Tsk.IsEditNow = true;
			TaskOptionsFrm TaskFrm = new TaskOptionsFrm(ref Tsk, ref maAllTasks, false);
			if(TaskFrm.ShowDialog() == DialogResult.OK)
			{
				maAllTasks[Ind] = Tsk;
				maAllTasks.Persist();
				TasksToList();
				ShowLog(Tsk.Name, "The task was edited.");
			}
			Tsk.IsEditNow = false;
			EnableToolBarButtons();
		}

		/// <summary>
		/// The confirmation comes before the selection check, so it is asked even when no row is
		/// selected.
		/// </summary>
		private void DoDeleteTask()
		{
			DialogResult Ans;
			Ans = MessageBox.Show(this,"The task will be removed! Sure?","Warning!", 
									 MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
			if(Ans == DialogResult.No)
				return;

			if(TaskList.SelectedItems.Count == 0)
				return;

			int Ind = TaskList.SelectedIndices[0];
			Task Tsk;
			Tsk = (Task)maAllTasks[Ind];

			//RemoveTaskFile: "<name>_<list>.data" and "<name>_Stat.data". A file with one more
			// underscore after "<name>_" belongs to a task named "<name>_...".
			string sPattern = Task.ConvertToFileName(Tsk.Name) + "_*.*";
			System.IO.DirectoryInfo d = new System.IO.DirectoryInfo(".");
			System.IO.FileInfo[] Files = d.GetFiles(sPattern);
			foreach (System.IO.FileInfo myFile in Files)
			{
				// sPattern.Length - 3 is the position just past "<name>_" in a matching name. For
				// task A the pattern A_*.* gives 2: A_Stat.data has no later underscore and is
				// deleted, while A_B_Stat.data has one at 3 and is kept.
				if (myFile.Name.IndexOf('_', sPattern.Length - 3) >= 0)
					continue;
				try
				{
					myFile.Delete();
				}
				catch
				{
				}
			}

			// The task is removed and the array saved after its files are handled. The rebuild
			// clears the selection, so the buttons are updated last.
			ShowLog(Tsk.Name, "The task was deleted.");
			maAllTasks.RemoveAt(Ind);
			maAllTasks.Persist();
			TasksToList();
			EnableToolBarButtons();

		}

		private void DoOpenOptions()
		{
			OptionsFrm OptFrm = new OptionsFrm();
			if(OptFrm.ShowDialog() == DialogResult.OK)
			{
				mExecTimer.Stop();
				// TryPeriod is in minutes, so 5 gives 300000 ms. The product must be at least 1,
				// because a Timer rejects a smaller Interval.
				mExecTimer.Interval = 60000 * Options.TryPeriod.Value;
				mExecTimer.Start();

				LogFile.Add("", "Options is changed");
			}
		}

		private void DoHide()
		{
			Hide();
		}

		private void DoHelp()
		{
			// The help file name is relative to the current directory.
			System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(@"hh.exe","AliveFolders.chm");
			System.Diagnostics.Process.Start(info);
		}

		private void DoOrderNow()
        {
            RegInfo.OrderNow();
        }

		private void DoEnterKey()
		{
			RegInfo.EnterKey();
			TryRemoveOrderControls();
		}

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Cases follow the button positions in toolBar1's AddRange, so reordering the buttons
			// changes which action each runs. Hidden buttons keep their positions.
			switch(toolBar1.Buttons.IndexOf(e.Button))
			{
				case 0:
					DoNewTask();
					break;
				case 1:
					DoEditTask();
					break;
				case 2:
					DoDeleteTask();
					break;
				case 3:
					DoExecute();
					break;
				case 4:
					DoOpenOptions();
					break;
                case 5:
                    DoOrderNow();
                    break;
				case 6:
					DoEnterKey();
					break;
			}
		
		}

		/// <summary>
		/// With no selection, edit and delete are disabled and switched to images 7 and 8; with
		/// one, they go back to images 1 and 2.
		/// </summary>
		private void EnableToolBarButtons()
		{
			if(TaskList.SelectedItems.Count == 0)
			{
				EditTool.Enabled = false;
				DeleteTool.Enabled = false;
				EditTool.ImageIndex = 7;
				DeleteTool.ImageIndex = 8;
			}
			else
			{
				EditTool.ImageIndex = 1;
				EditTool.Enabled = true;
				DeleteTool.ImageIndex = 2;
				DeleteTool.Enabled = true;
			}
		}

		private void TaskList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			EnableToolBarButtons();
			ShowLog();
		}

		private void ShowLog(string Pref, string Msg)
		{
			LogFile.Add(Pref, Msg);
			ShowLog();
		}

		/// <summary>
		/// Rebuilds the whole box from LogFile.LogStrings while holding LogFile.mMutex. Any
		/// exception is swallowed, which can leave the box empty or partly filled.
		/// </summary>
		public void ShowLog()
		{
			LogFileBox.Text = "";
			try
			{
				LogFile.mMutex.WaitOne();
				for(int i = 0; i < LogFile.LogStrings.Count; i ++)
					LogFileBox.Text += LogFile.LogStrings[i] + "\r\n";
				LogFile.mMutex.ReleaseMutex();
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// With no row selected, after a confirmation every task is marked as a manual run and
		/// passed to RunAll. Otherwise only the selected task runs. mExecTimer_Tick clears
		/// IsRunManualy on scheduled tasks it checks.
		/// </summary>
		private void DoExecute()
		{
			if(TaskList.SelectedItems.Count==0)
			{
				DialogResult Ans;
				Ans = MessageBox.Show(this,"Execute all tasks now?","Execution.", 
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if(Ans == DialogResult.No)
					return;

				foreach(Task myTask in maAllTasks)
					myTask.IsRunManualy = true;
				// Set as each run starts, after the question: a short run can end between two ticks of
				// mInfoTimer, and this makes it show the log then.
				mbTskWasActive = true;
				mExec.RunAll(ref maAllTasks);
				return;
			}
			
			int Ind = TaskList.SelectedIndices[0];
			Task Tsk;
			Tsk = (Task)maAllTasks[Ind];
			Tsk.IsRunManualy = true;
			mbTskWasActive = true;
			mExec.RunTask(Tsk);
		}

		/// <summary>
		/// Close raises Closing synchronously, so the flag is seen there. Resetting it afterwards
		/// means that, after a cancelled exit, later title bar closes still hide the window.
		/// </summary>
		private void ExitMenu_Click(object sender, System.EventArgs e)
		{
			mbExitWithDialog = true;
			Close();
			mbExitWithDialog = false;
		}

		private void MainFrm_Activated(object sender, System.EventArgs e)
		{
			ShowLog();
		}

		private void HideBtn_Click(object sender, System.EventArgs e)
		{
			DoHide();
		}

		private void MainFrm_SizeChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The first time visibility changes while start-hidden, the window is hidden again and set
		/// to Normal so that a later restore shows it normally. Clearing the flag makes this happen
		/// once.
		/// </summary>
		private void MainFrm_VisibleChanged(object sender, System.EventArgs e)
		{
			if(mbHideOnStart)
			{
				Hide();
                WindowState = System.Windows.Forms.FormWindowState.Normal;
				mbHideOnStart = false;
			}

		}

		private void HideMenu_Click(object sender, System.EventArgs e)
		{
			DoHide();
		}

		private void OptionsMenu_Click(object sender, System.EventArgs e)
		{
			DoOpenOptions();
		}

		/// <summary>
		/// Does nothing while the executer is busy. Otherwise it walks the tasks in order, skips
		/// unscheduled ones and any being edited, and starts the first that is due.
		/// </summary>
		private void mExecTimer_Tick(object sender, System.EventArgs e)
		{
			if(mExec.IsActive())
				return;

			prgsBar.Value = 0;
			txtFileName.Text = "";

			bool bWasPersist = false;
			bool bWasModified = false;

			foreach(Task myTask in maAllTasks)
			{
				if(myTask.Autotype == Task.TAutoType.NoAuto) continue;

				if(myTask.IsEditNow)
					continue;
				myTask.IsRunManualy = false;

				TaskStat TimeCtrl = new TaskStat();
				TimeCtrl.Fetch(myTask.Name);
				DateTime CTime =  DateTime.UtcNow;
				
				if(  myTask.Autotype == Task.TAutoType.Peiod )
				{
					// SyncPeriod is in minutes and is compared with the time since ExecTime,
					// measured against UTC now. With 30 and a last run at 10:00 the task runs at
					// 10:31, but not at exactly 10:30, because the test is strictly greater.
					TimeSpan TsPeriod = new TimeSpan(0,(int)myTask.SyncPeriod,0);
					if( (CTime - TimeCtrl.ExecTime) > TsPeriod || TimeCtrl.FirstExecution == true )
					{
						mExec.RunTask(myTask);
						bWasModified = true;
					}
				}
				else if(  myTask.Autotype == Task.TAutoType.AtTime )
				{
					// Runs once a day after the daily time. StoreLastDate records the day, which
					// is why the array is persisted after the loop.
					if( !myTask.WasExecutedToday() && myTask.IsDailyTimeReached() )
						{
							mExec.RunTask(myTask);
							myTask.StoreLastDate();
							bWasPersist = true;
							bWasModified = true;
						}
				}
				else 
					MessageBox.Show("Scheduler type error!");

				// The executer runs one task at a time, so one run is started a tick; a second
				// RunTask would take over the running one's task.
				if(bWasModified) break;
			}
			if(bWasPersist == true) maAllTasks.Persist();
			if(bWasModified == true) ShowLog();
			
		}

        private void IndexMenu_Click(object sender, EventArgs e)
        {
			DoHelp();
        }

        private void AboutMenu_Click(object sender, EventArgs e)
        {
            AboutFrm AbFrm = new AboutFrm("Test About\r\n Multiline");
            AbFrm.ShowDialog();
        }

        private void OrderNowMenu_Click(object sender, EventArgs e)
        {
            DoOrderNow();
        }

        private void EnterKeyMenu_Click(object sender, EventArgs e)
        {
            DoEnterKey();
        }

        /// <summary>
        /// Every 200 ms during a run, the bar steps by one and wraps to 0 at Maximum, and the
        /// current file is shown. On the first tick after the executer goes idle, the display is
        /// cleared and the log reloaded once.
        /// </summary>
        private void mInfoTimer_Tick(object sender, EventArgs e)
        {
            if (mExec.IsActive())
            {
                // With the ProgressBar's default range of 0 to 100, one cycle takes 100 ticks,
                // about 20 seconds.
                prgsBar.Value += 1;
                if (prgsBar.Value == prgsBar.Maximum)
                    prgsBar.Value = 0;
                txtFileName.Text = ExeInfo.FileName;
				mbTskWasActive = true;
            }
			else
				if (mbTskWasActive)
				{
					prgsBar.Value = 0;
					txtFileName.Text = "";
					ShowLog();
					mbTskWasActive = false;
				}

 
        }


	}
}
