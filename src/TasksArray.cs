/*
 * Saves the task list to tasks.data in the current folder as a version line followed by each
 * task's own record. Loading skips that line and reads task records until the stream ends.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace FoldersSync
{
	// === ArrayList of tasks ===
	public class TasksArray : System.Collections.ArrayList
	{
		#region Const
		private const string msFileName="tasks.data";
		#endregion
		// Store action
		public void Persist()
		{
			try
			{
				FileStream f = new FileStream(msFileName, FileMode.Create, FileAccess.Write);
				StreamWriter s = new StreamWriter(f);
				s.WriteLine(Options.Version);
				for (int i=0;i<this.Count;i++)
					((Task)this[i]).Persist(ref s);
				s.Close();
				f.Close();
			}
			catch (Exception)
			{
				MessageBox.Show("Tasks File storing fatal error!","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		// Fetch action
		public void Fetch()
		{
			// Cleared first, so a failed read never mixes in tasks that were in the list before.
			Clear();
			try
			{
				FileStream f = new FileStream(msFileName, FileMode.Open, FileAccess.Read);
				StreamReader s = new StreamReader(f);
				s.ReadLine();
				while (s.Peek()>=0)
				{
					Task T = new Task();
					T.Fetch(ref s);
					this.Add(T);
				}
				s.Close();
				f.Close();
			}
			catch (Exception)
			{			}
		}
	}
}
