/*
 * Process-wide execution log kept in a text file in the current directory, newest entry first. Add
 * rereads the whole file, inserts the timestamped entry at the top and rewrites the file, keeping
 * at most Options.LogLength.Value lines.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace FoldersSync
{
	// === Worker Log File ===
	public class LogFile
	{
		private const int mnMaxForClean = 2000;
		private const string msFileName="execution.log";
		// Clobal objects
		static public System.Threading.Mutex mMutex = new System.Threading.Mutex();
		static private object thisLock = new Object();
		// Private members
		static System.Collections.ArrayList mLogStrings;
		// Properties
		static public System.Collections.ArrayList LogStrings { get { return mLogStrings; } }
		static LogFile()					
		{
			mLogStrings=new System.Collections.ArrayList();
		}
		// Method
		static public void Add(string sPrefix, string sMessage)				// Put new message to log
		{
			// Read takes the same mutex and lock again; both are reentrant for the owning thread,
			// so the nested call does not block.
			mMutex.WaitOne();
			lock(thisLock)	// lock for multithreading
			{	LogStrings.Clear();
				// If the file is missing, the list stays empty and the new file holds only this
				// entry.
				Read();
				string sStr="[ "+DateTime.Now.ToString()+" ] "+sPrefix+"> "+sMessage;
				LogStrings.Insert(0,sStr);					// Order = New message first!!!
				Write();
			}
			mMutex.ReleaseMutex(); 
		}
		static public void Read()											// Read the log strings from file
		{
			mMutex.WaitOne();
			lock(thisLock)	// lock for multithreading
			{
				LogStrings.Clear();
				try
				{
					FileStream f = new FileStream(msFileName, FileMode.Open, FileAccess.Read);
					StreamReader s = new StreamReader(f);
					string sCur;
					while((sCur=s.ReadLine())!=null)
						LogStrings.Add(sCur);
					s.Close();
					f.Close();
				}
				catch (Exception)
				{			
				}
			}
			mMutex.ReleaseMutex(); 
		}
		/// <summary>
		/// Called only from Add, under the mutex and lock; it replaces the file, so entries beyond
		/// the limit are dropped.
		/// </summary>
		static private void Write()											// Write the log file
		{
			try
			{
				FileStream f = new FileStream(msFileName, FileMode.Create, FileAccess.Write);
				StreamWriter s = new StreamWriter(f);
				for (int i=0;i<mLogStrings.Count;i++)
				{
					// A limit of zero writes an empty file.
					if (i==Options.LogLength.Value)
						break;
					s.WriteLine((string)mLogStrings[i]);
				}
				s.Close();
				f.Close();
			}
			catch (Exception)
			{
				MessageBox.Show("Log File storing fatal error!","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
	}
}
