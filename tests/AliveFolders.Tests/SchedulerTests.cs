/*
 * Checks which tasks the main window starts on its own when it opens, and the daily-time and
 * once-per-day rules a task applies. NewTask gives each task a primary folder holding f.txt, an
 * empty secondary folder and a last sync at midnight on the first day of 2000, so the due checks
 * pass.
 */
using System;
using FoldersSync;
using Xunit;

namespace AliveFolders.Tests
{
	public class SchedulerTests
	{
		private static Task NewTask(DataFolder D, string sName, Task.TAutoType Type)
		{
			Task T = new Task();
			T.Name = sName;
			T.PrimFolder = D.Make("prim/" + sName, "f.txt");
			T.BaseSecFolder = D.Typed("sec");
			D.Make("sec/" + sName);
			T.Autotype = Type;
			T.SyncPeriod = TimePeriods.Type.enMin5;
			T.mdtSync = new DateTime(2000, 1, 1, 0, 0, 0);
			return T;
		}

		[Fact]
		public void PeriodAndDailyTasksRunOnceAtStartAndManualTasksNever()
		{
			using (DataFolder D = new DataFolder())
			{
				TasksArray Tasks = new TasksArray();
				Tasks.Add(NewTask(D, "Every5", Task.TAutoType.Peiod));
				Tasks.Add(NewTask(D, "Daily", Task.TAutoType.AtTime));
				Tasks.Add(NewTask(D, "Manual", Task.TAutoType.NoAuto));
				Tasks.Persist();

				// The first run waits on the log while several ticks pass; they must not start
				// another run, which would take over the waiting one's task.
				LogFile.mMutex.WaitOne();
				MainFrm Frm = new MainFrm(false);
				Frm.Show();
				DataFolder.PumpEvents(2000);
				LogFile.mMutex.ReleaseMutex();
				DataFolder.WaitForLog("Every5> Task end.");
				DataFolder.WaitForLog("Daily> Task end.");
				DataFolder.PumpEvents(2000);
				Frm.Hide();
				Frm.Dispose();

				// Each scheduled task must have begun exactly once, and the manual task must not
				// appear in the log at all.
				LogFile.Read();
				int nEvery5 = 0, nDaily = 0;
				foreach (string s in LogFile.LogStrings)
				{
					Assert.DoesNotContain("Manual>", s);
					if (s.Contains("Every5> Task begin. Period: Execution every 5 minutes.")) nEvery5++;
					if (s.Contains("Daily> Task begin.")) nDaily++;
				}
				Assert.Equal(1, nEvery5);
				Assert.Equal(1, nDaily);
				Assert.True(D.Has("sec/Manual") && !D.Has("sec/Manual/f.txt"));
				Tasks.Fetch();
				// Fetch returns the tasks in the order they were stored, so index 0 is Every5, and
				// its run must have stored today's date.
				Assert.True(((Task)Tasks[0]).WasExecutedToday());
			}
		}

		[Fact]
		public void ADailyTaskWaitsForItsTimeAndRunsOncePerDay()
		{
			Task T = new Task();
			// A daily time of 23:59:59 still lies ahead, while the midnight time below already
			// counts as reached.
			T.mdtSync = new DateTime(2000, 1, 1, 23, 59, 59);
			Assert.False(T.IsDailyTimeReached());
			T.mdtSync = new DateTime(2000, 1, 1, 0, 0, 0);
			Assert.True(T.IsDailyTimeReached());
			Assert.False(T.WasExecutedToday());
			T.StoreLastDate();
			Assert.True(T.WasExecutedToday());
		}
	}
}
