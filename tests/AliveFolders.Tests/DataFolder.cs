using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using FoldersSync;
using Xunit;

// The program keeps its data files in the current folder, which is one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AliveFolders.Tests
{
	// A fresh current folder for one test, with the options at their defaults.
	public class DataFolder : IDisposable
	{
		private readonly string msOld = Environment.CurrentDirectory;
		public readonly string Path = Directory.CreateDirectory(
			System.IO.Path.Combine(System.IO.Path.GetTempPath(), "af-test-" + Guid.NewGuid().ToString("N"))).FullName;

		public DataFolder()
		{
			Environment.CurrentDirectory = Path;
			Options.TryPeriod = Options.NewTryPeriod();
			Options.LogLength = Options.NewLogLength();
			Options.DisableWarnings = false;
		}

		// A folder under this one, and its name as a user types it (backslashes)
		public string Make(string sRelative, params string[] asFiles)
		{
			string sDir = Directory.CreateDirectory(System.IO.Path.Combine(Path, sRelative)).FullName;
			foreach (string sFile in asFiles)
				File.WriteAllText(System.IO.Path.Combine(sDir, sFile), sFile);
			return Typed(sDir);
		}

		public string Typed(string sRelative)
		{
			return System.IO.Path.Combine(Path, sRelative).Replace('/', '\\');
		}

		public bool Has(string sRelative)
		{
			string s = System.IO.Path.Combine(Path, sRelative);
			return File.Exists(s) || Directory.Exists(s);
		}

		// Handles the windows' events for this long
		public static void PumpEvents(int nMilliseconds)
		{
			DateTime dtEnd = DateTime.Now.AddMilliseconds(nMilliseconds);
			while (DateTime.Now < dtEnd)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
		}

		// Waits until execution.log holds a line with this text
		public static string WaitForLog(string sText)
		{
			DateTime dtEnd = DateTime.Now.AddSeconds(30);
			while (DateTime.Now < dtEnd)
			{
				Application.DoEvents();
				// Held as MainFrm.ShowLog does, so a running task cannot change the list meanwhile
				LogFile.mMutex.WaitOne();
				try
				{
					LogFile.Read();
					foreach (string s in LogFile.LogStrings)
						if (s.Contains(sText))
							return s;
				}
				finally
				{
					LogFile.mMutex.ReleaseMutex();
				}
				Thread.Sleep(50);
			}
			throw new TimeoutException("No log line with: " + sText + "\n" + string.Join("\n", (string[])LogFile.LogStrings.ToArray(typeof(string))));
		}

		public void Dispose()
		{
			Environment.CurrentDirectory = msOld;
			try { Directory.Delete(Path, true); } catch (Exception) { }
		}
	}
}
