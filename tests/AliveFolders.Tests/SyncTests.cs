/*
 * Runs single tasks on real folders and checks the statistics line each run logs. It covers
 * one-way copying and deleting, copying both ways with deletions carried over since the last run,
 * exclusion masks, and the log entry for an absent folder.
 */
using System;
using System.IO;
using FoldersSync;
using Xunit;

namespace AliveFolders.Tests
{
	public class SyncTests
	{
		// Runs the task as toolbar Synch does and returns its statistics line
		private static string Run(Task T)
		{
			// Deleting the log first means WaitForLog and the search below see only this run's
			// lines. The first statistics or nothing-to-do line is returned, or else an empty
			// string.
			File.Delete("execution.log");
			new Executer().RunTask(T);
			DataFolder.WaitForLog(T.Name + "> Task end.");
			foreach (string s in LogFile.LogStrings)
				if (s.Contains("Statistics.") || s.Contains("Nothing for synchronization."))
					return s;
			return "";
		}

		private static Task NewTask(DataFolder D, string sName)
		{
			Task T = new Task();
			T.Name = sName;
			T.PrimFolder = D.Make("prim/" + sName);
			T.BaseSecFolder = D.Typed("sec");
			D.Make("sec/" + sName);
			return T;
		}

		[Fact]
		public void OneWayCopiesThenDeletesAndRecopiesWhatChanged()
		{
			using (DataFolder D = new DataFolder())
			{
				Task T = NewTask(D, "photos");
				D.Make("prim/photos", "a.jpg", "b.jpg", "c.jpg");
				D.Make("prim/photos/sub", "s.jpg");

				// sec/photos already exists, so only sub is created. The three top files and s.jpg
				// make four copies.
				Assert.EndsWith("Statistics. SEC DIRS: Create: 1. SEC FILES: Copy: 4. ", Run(T));
				Assert.True(D.Has("sec/photos/sub/s.jpg"));

				File.Delete(Path.Combine(D.Path, "prim/photos/b.jpg"));
				string sA = Path.Combine(D.Path, "prim/photos/a.jpg");
				File.WriteAllText(sA, "changed");
				// Moved five minutes ahead so the edited a.jpg is newer than its copy from the
				// first run.
				File.SetLastWriteTime(sA, DateTime.Now.AddMinutes(5));

				// a.jpg is copied again, and b.jpg, now gone from the primary side, is deleted
				// from the secondary side.
				Assert.EndsWith("Statistics. SEC FILES: Copy: 1, Del: 1. ", Run(T));
				Assert.False(D.Has("sec/photos/b.jpg"));
				Assert.Equal("changed", File.ReadAllText(Path.Combine(D.Path, "sec/photos/a.jpg")));
				Assert.EndsWith("Nothing for synchronization.", Run(T));
			}
		}

		[Fact]
		public void BothWaysCopiesEachWayAndCarriesDeletionsSinceTheLastRun()
		{
			using (DataFolder D = new DataFolder())
			{
				Task T = NewTask(D, "docs");
				T.Direction = Task.TDirection.Bouth;
				T.AllowPrimDel = true;
				D.Make("prim/docs", "p.txt");
				D.Make("sec/docs", "s.txt");

				Assert.EndsWith("Statistics. PRIM FILES: Copy: 1. SEC FILES: Copy: 1. ", Run(T));
				Assert.True(D.Has("prim/docs/s.txt"));
				Assert.True(D.Has("sec/docs/p.txt"));

				File.Delete(Path.Combine(D.Path, "prim/docs/p.txt"));
				File.Delete(Path.Combine(D.Path, "sec/docs/s.txt"));
				D.Make("sec/docs", "new.txt");

				// p.txt was deleted on the primary side, so its copy goes from sec. s.txt was
				// deleted on sec, so it goes from prim. new.txt is copied to prim.
				Assert.EndsWith("Statistics. PRIM FILES: Copy: 1, Del: 1. SEC FILES: Del: 1. ", Run(T));
				Assert.False(D.Has("sec/docs/p.txt"));
				Assert.False(D.Has("prim/docs/s.txt"));
				Assert.True(D.Has("prim/docs/new.txt"));

				// new.txt came over in that run, and its deletion on the primary side is carried over
				File.Delete(Path.Combine(D.Path, "prim/docs/new.txt"));
				Assert.EndsWith("Statistics. SEC FILES: Del: 1. ", Run(T));
				Assert.False(D.Has("sec/docs/new.txt"));
				Assert.False(D.Has("prim/docs/new.txt"));
			}
		}

		[Fact]
		public void ExcludedFilesAndSubfoldersStayBehind()
		{
			using (DataFolder D = new DataFolder())
			{
				Task T = NewTask(D, "work");
				// The spaces after the semicolon are accepted, and both masks exclude.
				T.ExclCard = "*.tmp;  *.bak";
				// An excluded subfolder is not even created on the secondary side.
				T.ExclSubdir = "cache";
				D.Make("prim/work", "a.txt", "x.tmp", "y.bak");
				D.Make("prim/work/cache", "c.txt");
				D.Make("prim/work/keep", "k.txt");

				Run(T);

				Assert.True(D.Has("sec/work/a.txt"));
				Assert.True(D.Has("sec/work/keep/k.txt"));
				Assert.False(D.Has("sec/work/x.tmp"));
				Assert.False(D.Has("sec/work/y.bak"));
				Assert.False(D.Has("sec/work/cache"));
			}
		}

		[Fact]
		public void AnAbsentFolderIsLoggedAndNothingIsSynchronized()
		{
			using (DataFolder D = new DataFolder())
			{
				Task T = NewTask(D, "music");
				D.Make("prim/music", "m.mp3");
				// The base points at a folder that does not exist, so the secondary folder
				// gone/music is absent.
				T.BaseSecFolder = D.Typed("gone");
				new Executer().RunTask(T);
				Assert.EndsWith("music> " + D.Typed("gone/music") + " folder is absent. Action: no synchronization.",
					DataFolder.WaitForLog("folder is absent"));

				T.PrimFolder = D.Typed("prim/missing");
				T.BaseSecFolder = D.Typed("sec");
				// Deleting the log keeps WaitForLog from matching the first absence entry.
				File.Delete("execution.log");
				new Executer().RunTask(T);
				Assert.EndsWith("music> " + D.Typed("prim/missing") + " folder is absent. Action: no synchronization.",
					DataFolder.WaitForLog("folder is absent"));
				// A skipped run leaves no statistics file for the task.
				Assert.False(File.Exists(TaskStat.GetFileName("music")));
			}
		}
	}
}
