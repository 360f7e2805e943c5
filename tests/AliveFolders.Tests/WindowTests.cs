/*
 * Drives the main window as a user would. Private handlers are called by reflection, and modal
 * dialogs are answered by a timer that fires inside their message loop. A warning on the run's own
 * thread is answered from a second thread through Invoke. The tests cover synchronizing all tasks,
 * storing a disabled absent-folder warning, deleting a task, a scheduled run after a cancelled
 * edit, the help viewer, and hiding and showing the window.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FoldersSync;
using Xunit;

namespace AliveFolders.Tests
{
	public class WindowTests
	{
		// Calls one of MainFrm's own event handlers, as its menu item or button does
		private static void Click(MainFrm Frm, string sHandler)
		{
			// The handler gets a null sender and empty event arguments, and DoEvents then handles
			// what it queued.
			typeof(MainFrm).GetMethod(sHandler, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(Frm, new object[] { null, EventArgs.Empty });
			Application.DoEvents();
		}

		// Stores a task Docs, run by hand only, that copies a.txt to the folder Docs under sBaseSec
		private static void StoreTask(DataFolder D, string sBaseSec, bool bWarnIfAbsent)
		{
			Task T = new Task();
			T.Name = "Docs";
			T.PrimFolder = D.Make("prim/Docs", "a.txt");
			T.BaseSecFolder = D.Typed(sBaseSec);
			T.bDistanceAbsent = bWarnIfAbsent;
			T.Autotype = Task.TAutoType.NoAuto;
			TasksArray Tasks = new TasksArray();
			Tasks.Add(T);
			Tasks.Persist();
		}

		// Runs toolbar Synch's action and waits, without handling the window's events, until the run ends
		private static void Synch(MainFrm Frm)
		{
			// Polls IsActive every 50 ms for up to 30 seconds, so a run that hangs does not block
			// the test forever.
			typeof(MainFrm).GetMethod("DoExecute", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Frm, null);
			Executer Exec = (Executer)typeof(MainFrm).GetField("mExec", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Frm);
			for (int i = 0; i < 600 && Exec.IsActive(); i++)
				Thread.Sleep(50);
		}

		// Answers the dialog titled sTitle, as its button does, a second or more after this call
		private static void Answer(string sTitle, DialogResult Result)
		{
			// A Windows Forms timer ticks on the UI thread only while messages are pumped, which a
			// modal dialog's own loop does, and setting DialogResult closes that dialog. If no
			// form with the title opens, the timer keeps ticking.
			System.Windows.Forms.Timer Timer = new System.Windows.Forms.Timer();
			Timer.Interval = 1000;
			Timer.Tick += delegate
			{
				foreach (Form F in Application.OpenForms)
					if (F.Text == sTitle)
					{
						Timer.Stop();
						F.DialogResult = Result;
						return;
					}
			};
			Timer.Start();
		}

		[Fact]
		public void SynchOfAllTasksShowsTheRunInTheLogBox()
		{
			using (DataFolder D = new DataFolder())
			{
				StoreTask(D, "sec", false);
				D.Make("sec/Docs");
				MainFrm Frm = new MainFrm(false);
				Frm.Show();
				DataFolder.PumpEvents(500);
				// Answers "Execute all tasks now?" after several refreshes of the log box
				Answer("Execution.", DialogResult.Yes);
				Synch(Frm);
				Assert.True(D.Has("sec/Docs/a.txt"));
				DataFolder.PumpEvents(1000);
				// Find also searches nested controls, and the second of event handling lets the
				// log box show the finished run.
				Assert.Contains("Docs> Task end.", Frm.Controls.Find("LogFileBox", true)[0].Text);
				Frm.Hide();
				Frm.Dispose();
			}
		}

		[Fact]
		public void DisablingTheAbsentFolderWarningIsStoredWithTheTask()
		{
			using (DataFolder D = new DataFolder())
			{
				StoreTask(D, "gone", true);
				MainFrm Frm = new MainFrm(false);
				Frm.Show();
				Application.DoEvents();
				((ListView)Frm.Controls.Find("TaskList", true)[0]).Items[0].Selected = true;
				// The warning opens on the run's own thread; this ticks "Disable this warning." there
				System.Threading.Thread Answer = new System.Threading.Thread(delegate ()
				{
					for (int i = 0; i < 600; i++, Thread.Sleep(50))
					{
						Form Warning = null;
						try
						{
							// Only a warning whose handle exists can take Invoke.
							foreach (Form F in Application.OpenForms)
								if (F is DiagnosticFrm && F.IsHandleCreated)
									Warning = F;
						}
						catch (InvalidOperationException)	// a form opened or closed meanwhile
						{
						}
						if (Warning == null)
							continue;
						// Invoke runs the clicks on the warning's own thread, which owns its
						// controls.
						Warning.Invoke((MethodInvoker)delegate
						{
							((CheckBox)Warning.Controls.Find("DisableWarningCheck", true)[0]).Checked = true;
							((Button)Warning.Controls.Find("OK", true)[0]).PerformClick();
						});
						return;
					}
				});
				Answer.Start();
				Synch(Frm);
				Answer.Join();
				Frm.Hide();
				Frm.Dispose();
				// Waits for the run's absence entry before the tasks file is read back.
				DataFolder.WaitForLog("folder is absent");
				TasksArray Tasks = new TasksArray();
				Tasks.Fetch();
				// Ticking the box cleared the task's flag in tasks.data.
				Assert.False(((Task)Tasks[0]).bDistanceAbsent);
			}
		}

		[Fact]
		public void DeletingATaskRemovesItsFilesAndKeepsTheOtherTasksFiles()
		{
			using (DataFolder D = new DataFolder())
			{
				TasksArray Tasks = new TasksArray();
				// The names share the prefix Task_1, which checks that deleting Task_1 removes
				// only its own statistics file.
				foreach (string sName in new string[] { "Task_1", "Task_10", "Task_1_old" })
				{
					Task T = new Task();
					T.Name = sName;
					T.Autotype = Task.TAutoType.NoAuto;
					Tasks.Add(T);
					new TaskStat().Persist(sName);
				}
				Tasks.Persist();
				MainFrm Frm = new MainFrm(false);
				Frm.Show();
				Application.DoEvents();
				((ListView)Frm.Controls.Find("TaskList", true)[0]).Items[0].Selected = true;
				// Answers Yes to the delete confirmation that DoDeleteTask opens.
				Answer("Warning!", DialogResult.Yes);
				typeof(MainFrm).GetMethod("DoDeleteTask", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Frm, null);
				Frm.Hide();
				Frm.Dispose();

				Assert.False(File.Exists(TaskStat.GetFileName("Task_1")));
				Assert.True(File.Exists(TaskStat.GetFileName("Task_10")));
				Assert.True(File.Exists(TaskStat.GetFileName("Task_1_old")));
				Tasks.Fetch();
				Assert.Equal(2, Tasks.Count);
			}
		}

		[Fact]
		public void ATaskRunsOnItsScheduleAfterItsEditIsCancelled()
		{
			using (DataFolder D = new DataFolder())
			{
				StoreTask(D, "sec", false);
				D.Make("sec/Docs");
				TasksArray Tasks = new TasksArray();
				Tasks.Fetch();
				((Task)Tasks[0]).Autotype = Task.TAutoType.Peiod;
				Tasks.Persist();
				MainFrm Frm = new MainFrm(false);
				Frm.Show();
				((ListView)Frm.Controls.Find("TaskList", true)[0]).Items[0].Selected = true;
				Answer("Edit Task", DialogResult.Cancel);
				typeof(MainFrm).GetMethod("DoEditTask", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Frm, null);
				// Right after the cancelled edit returns, nothing has been copied yet; the
				// scheduled run does the copy later.
				Assert.False(D.Has("sec/Docs/a.txt"));
				DataFolder.WaitForLog("Docs> Task end.");
				Frm.Hide();
				Frm.Dispose();
				Assert.True(D.Has("sec/Docs/a.txt"));
			}
		}

		[Fact]
		public void HelpIndexRunsTheHelpViewerOnTheHelpFile()
		{
			using (DataFolder D = new DataFolder())
			{
				string sBin = Directory.CreateDirectory(Path.Combine(D.Path, "bin")).FullName;
				string sViewer = Path.Combine(sBin, "hh.exe");
				// A shell script named hh.exe is put first on PATH. It writes its first argument
				// to viewer.out in its working folder, which is the test's data folder.
				File.WriteAllText(sViewer, "#!/bin/sh\necho \"$1\" > \"$PWD/viewer.out\"\n");
				Process.Start(new ProcessStartInfo("chmod", "+x " + sViewer) { UseShellExecute = false }).WaitForExit();
				string sPath = Environment.GetEnvironmentVariable("PATH");
				Environment.SetEnvironmentVariable("PATH", sBin + ":" + sPath);
				MainFrm Frm = new MainFrm(false);
				try
				{
					Click(Frm, "IndexMenu_Click");
					string sOut = Path.Combine(D.Path, "viewer.out");
					// Waits up to ten seconds for the viewer to write, then a little longer so its
					// output is complete.
					for (int i = 0; i < 200 && !File.Exists(sOut); i++)
						Thread.Sleep(50);
					Thread.Sleep(100);
					Assert.Equal("AliveFolders.chm", File.ReadAllText(sOut).Trim());
				}
				finally
				{
					// PATH is restored even when the assertion fails, since later tests share the
					// process environment.
					Environment.SetEnvironmentVariable("PATH", sPath);
					Frm.Dispose();
				}
			}
		}

		[Fact]
		public void HideAndCloseBoxHideTheWindowAndTrayOpenShowsIt()
		{
			using (new DataFolder())
			{
				MainFrm Frm = new MainFrm(false);
				Frm.Show();
				Application.DoEvents();
				Click(Frm, "HideBtn_Click");
				Assert.False(Frm.Visible);
				Click(Frm, "menuOpenItem_Click");
				Assert.True(Frm.Visible);
				Assert.Equal(FormWindowState.Normal, Frm.WindowState);
				// Closing by the close box hides the window and leaves it undisposed.
				Frm.Close();
				Application.DoEvents();
				Assert.False(Frm.Visible);
				Assert.False(Frm.IsDisposed);
				Frm.Dispose();
			}
		}
	}
}
