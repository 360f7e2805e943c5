/*
 * Holds a list of full name strings of one kind, primary or secondary files or directories, and
 * stores it per task in a text file. The file name joins the converted task name, the kind and
 * ".data", so a PrimFiles list goes to the converted name followed by "_PrimFiles.data". The file
 * starts with a version line, followed by one name per line.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace FoldersSync
{
	// === ArrayList of full names ===
	public class FullNamesArray : System.Collections.ArrayList
	{
		#region OperType enumerator
		public enum TType
		{
			PrimFiles,
			SecFiles,
			PrimDirs,
			SecDirs
		}
		#endregion

		#region Const
		private const string msFileType="data";
		#endregion
		#region Members
		private FullNamesArray.TType mType;
		#endregion
		#region Properties
		public FullNamesArray.TType Type { get { return mType; } }
		#endregion
		public FullNamesArray(FullNamesArray.TType Type)
		{
			mType=Type;
		}
		// Standard file name
		public static string GetFileName(string sTaskName, FullNamesArray.TType Type)
		{
			string sType=Type.ToString();
			string sName=Task.ConvertToFileName(sTaskName);
			return sName+"_"+sType+"."+msFileType;
		}
		// Store action
		public void Persist(string sTaskName)
		{
			try
			{
				FileStream f = new FileStream(GetFileName(sTaskName,mType), FileMode.Create, FileAccess.Write);
				StreamWriter s = new StreamWriter(f);
				s.WriteLine(Options.Version);
				for (int i=0;i<this.Count;i++)
					s.WriteLine((string)this[i]);
				s.Close();
				f.Close();
			}
			catch (Exception)
			{
				MessageBox.Show("Tasks File Info storing fatal error!","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		// Fetch action
		public void Fetch(string sTaskName)
		{
			// Because the list is cleared first, a missing or unreadable file leaves it empty, or
			// holding only the lines read before the failure.
			Clear();
			try
			{
				FileStream f = new FileStream(GetFileName(sTaskName,mType), FileMode.Open, FileAccess.Read);
				StreamReader s = new StreamReader(f);
				// Skips the version line.
				s.ReadLine();
				string sCur;
				while((sCur=s.ReadLine())!=null)
					this.Add(sCur);
				s.Close();
				f.Close();
			}
			catch (Exception)
			{			}
		}
	}
}
