/*
 * Keeps per-task synchronization counts and a status, turns them into a one-line summary, and
 * saves or restores them as a line-based text file named after the task. TaskStat groups four
 * OpersStat counters, for directories and files on each side. Its Fetch and Persist handle a
 * version line, the status and the execution time, then four integers per counter in the fixed
 * order primary dirs, secondary dirs, primary files, secondary files. ExeInfo holds process-wide
 * static progress state: a task name, a file name and a cycling step counter.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace FoldersSync
{
	// === OpersStat class ===
	public class OpersStat
	{
		// Private objects
		private int mnCopy=0;
		private int mnCreate=0;
		private int mnSync=0;
		private int mnDel=0;
		private string msInfo="";
		public OpersStat(string sInfo)
		{
			msInfo=sInfo;
		}
		// Clear
		public void Clear()
		{	mnCopy=0;
			mnCreate=0;
			mnSync=0;
			mnDel=0;
		}
		// Increment methods
		public void IncCopy(int nNew)
		{			
			mnCopy+=nNew;
		}
		public void IncCreate(int nNew)
		{			
			mnCreate+=nNew;
		}
		public void IncSync()
		{			
			mnSync+=1;
		}
		public void IncDel(int nNew)
		{			
			mnDel+=nNew;
		}
		// Fetch
		public void Fetch(ref StreamReader s)
		{			
			// Reads the four lines in the same order Persist writes them; a non-numeric or missing
			// line throws, and the caller handles it.
			mnCopy=Int32.Parse(s.ReadLine());
			mnCreate=Int32.Parse(s.ReadLine());
			mnSync=Int32.Parse(s.ReadLine());
			mnDel=Int32.Parse(s.ReadLine());
		}
		// Persist
		public void Persist(ref StreamWriter s)
		{	
			s.WriteLine(mnCopy.ToString());
			s.WriteLine(mnCreate.ToString());
			s.WriteLine(mnSync.ToString());
			s.WriteLine(mnDel.ToString());
		}
		// AddStr
		private string AddStr(int nStat, string sRem)
		{
			// Zero counts are left out, so a counter with only copies gives e.g. "PRIM FILES:
			// Copy: 3, " with a trailing comma and space that TaskStat trims.
			if (nStat==0)
				return "";
			return sRem+": "+nStat.ToString()+", ";
		}
		// This class ToString()
		public override string ToString()
		{
			if ((mnCopy==0)&&(mnCreate==0)&&(mnSync==0)&&(mnDel==0))
				return "";
			// Example: 3 copies and 1 delete under "PRIM DIRS" give "PRIM DIRS: Copy: 3, Del: 1,
			// ".
			return msInfo+": "+AddStr(mnCopy,"Copy")+AddStr(mnCreate,"Create")+AddStr(mnSync,"Sync")+AddStr(mnDel,"Del");
		}
	}

	// === TaskStat class ===
	public class TaskStat
	{
		#region Members
		private string msStatus="";
		private DateTime mExecTime= new DateTime();
		/// <summary>
		/// Set only when Fetch fails, and no shown method resets it.
		/// </summary>
		public bool mbFirstExecution=false;
		// Public objects
		public OpersStat mPrimDir = new OpersStat("PRIM DIRS");
		public OpersStat mSecDir = new OpersStat("SEC DIRS");
		public OpersStat mPrimFiles = new OpersStat("PRIM FILES");
		public OpersStat mSecFiles = new OpersStat("SEC FILES");
		#endregion
		#region Properties
		public string Status { set { msStatus=value; } get { return msStatus; } }
		public DateTime ExecTime { get { return mExecTime; } }
		public bool FirstExecution { get { return mbFirstExecution; } }
		#endregion
		public static string GetFileName(string sTaskName)
		{
			string sName=Task.ConvertToFileName(sTaskName);		// To file name
			return sName+"_Stat."+msFileType;
		}
		public void Clear()
		{
			mPrimDir.Clear();
			mSecDir.Clear();
			mPrimFiles.Clear();
			mSecFiles.Clear();
		}
		// AddPoint
		private string AddPoint(ref string sRet)
		{
			// Turns "PRIM DIRS: Copy: 3, Del: 1, " into "PRIM DIRS: Copy: 3, Del: 1. ", while
			// empty parts stay empty so counters with no activity add nothing.
			if (sRet!="")
			{
				sRet=sRet.TrimEnd(' ');
				sRet=sRet.TrimEnd(',');
				sRet=sRet+". ";
			}
			return sRet;
		}
		// ToString
		public override string ToString()
		{
			string s1=mPrimDir.ToString();
			string s2=mSecDir.ToString();
			string s3=mPrimFiles.ToString();
			string s4=mSecFiles.ToString();
			string sRet="";
			if ((s1=="")&&(s2=="")&&(s3=="")&&(s4==""))
				sRet="Nothing for synchronization.";
			else
				sRet="Statistics. "+AddPoint(ref s1)+AddPoint(ref s2)+AddPoint(ref s3)+AddPoint(ref s4);
			return sRet;
		}
		// Fetch
		public void Fetch(string sTaskName)
		{
			FileStream f = null;
			try
			{
				f = new FileStream(GetFileName(sTaskName), FileMode.Open, FileAccess.Read);
				StreamReader s = new StreamReader(f);
				// Skips the version line written by Persist.
				s.ReadLine();						// for future versions
				msStatus=s.ReadLine();
				// The time is written with DateTime.ToString and parsed back with DateTime.Parse,
				// both using the current culture.
				mExecTime=DateTime.Parse(s.ReadLine());
				mPrimDir.Fetch(ref s);
				mSecDir.Fetch(ref s);
				mPrimFiles.Fetch(ref s);
				mSecFiles.Fetch(ref s);
				s.Close();
				f.Close();
			}
			catch (Exception)
			{			
				// Any failure, a missing file or a bad line, counts as a first run; fields read
				// before it keep their new values. The file is closed, so Persist can write it.
				mbFirstExecution=true;
				if (f != null)
					f.Close();
			}
		}
		// Persist
		public void Persist(string sTaskName)
		{
			// The time is stamped before the write, so it changes even when storing fails.
			mExecTime=DateTime.UtcNow;
			try
			{
				FileStream f = new FileStream(GetFileName(sTaskName), FileMode.Create, FileAccess.Write);
				StreamWriter s = new StreamWriter(f);
				s.WriteLine(Options.Version);
				s.WriteLine(msStatus);
				s.WriteLine(mExecTime.ToString());
				mPrimDir.Persist(ref s);
				mSecDir.Persist(ref s);
				mPrimFiles.Persist(ref s);
				mSecFiles.Persist(ref s);
				s.Close();
				f.Close();
			}
			catch (Exception)
			{
				MessageBox.Show("Stat File storing fatal error!","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		// Constants
		private static string msFileType="data";
	}
	public class ExeInfo
	{
		#region Members
		static private int mnProcent=0;
		static private string msTaskName="";
		static private string msFileName="";
		#endregion
		#region Properties
		static public int Procent { get { return mnProcent; } }
		static public string TaskName { set { msTaskName=value; } get { return msTaskName; } }
		static public string FileName { set { msFileName=value; } get { return msFileName; } }
		#endregion
		#region Public methods
		/// <summary>
		/// Cycles through 0 to 99: the step after 99 wraps to 0.
		/// </summary>
		static public void Step()
		{
			mnProcent++;
			if (mnProcent==100)
				mnProcent=0;
		}
		static public void Clear()
		{
			mnProcent=0;
		}
		#endregion
	}
}
