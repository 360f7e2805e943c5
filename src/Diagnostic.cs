/*
 * Records the latest synchronization status in a static field, turns a status code into a message
 * and writes it to the log under the task's name. The shorter DoWarning overloads pass empty
 * strings for the file and exception text. Only the absent-folder status can show a dialog:
 * warnings must be enabled in Options and the task's own flag must be set. Turning warnings off
 * there clears the flag and saves all tasks.
 */
namespace FoldersSync
{
	using System;
	using System.Windows.Forms;

	public class Diagnostic
	{
		public enum TClass
		{
			Warning,
			FatalError
		}
		public enum TStatus
		{
			OK,
			Aborted,
			FileDeleteError,
			FileCopyErorr,
			SecChangedBeforePrim,
			DistFolderAbsent
		}
		/// <summary>
		/// Static, so every Diagnostic instance and the static methods share one value; Clear
		/// resets it to OK.
		/// </summary>
		private static Diagnostic.TStatus mLastStatus = TStatus.OK;
		public Diagnostic.TStatus LastStatus
		{
			get { return mLastStatus;}
		}

		static Diagnostic()
		{
		}

		static public void Clear()
		{
			mLastStatus = TStatus.OK;	
		}

		static public void DoWarning( TStatus War, ref Task Ts)
		{
			DoWarning( War, ref Ts, "", "");
		}
		static public void DoWarning( TStatus War, ref Task Ts, string sFile)
		{
			DoWarning( War, ref Ts, sFile, "");
		}
		static public void DoWarning( TStatus War, ref Task Ts, string sFile, string sExeptionMsg)
		{
			mLastStatus = War;
			string sWarning = "";
			DiagnosticFrm DiagFm;
			switch (War)
			{
				case TStatus.FileDeleteError:
					sWarning ="File Deleting Error: "+ sFile+"\t"+sExeptionMsg;
					break;
				case TStatus.FileCopyErorr:
					sWarning = "File Copying Error: "+ sFile + sExeptionMsg;
					break;
				case TStatus.Aborted:
					sWarning = "The synchronization process was aborted by the user.";
					break;
				case TStatus.SecChangedBeforePrim:
					sWarning = "Mirror file was changed while 'Primary to Secondary mode active'.  Action: synchronization from primary."; 
					break;
				case TStatus.DistFolderAbsent:
					sWarning = sFile + " folder is absent. Action: no synchronization.";
					if (!Options.DisableWarnings && Ts.bDistanceAbsent)
					{
						DiagFm = new DiagnosticFrm( TClass.Warning, ref sWarning);
						DiagFm.ShowDialog();
						if( DiagFm.DisableWarning)
						{
							Ts.bDistanceAbsent = false;
							MainFrm.PersistAllTasks();
						}
						DiagFm.Dispose();
					}
					break;
			}
			// Runs for every status; OK has no case, so it logs an empty message.
			LogFile.Add( Ts.Name, sWarning);
		}
	}
}
