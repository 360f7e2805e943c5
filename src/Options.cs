/*
 * Static program settings shared across the program, read from and written to a small text file in
 * the current directory. Fatch and Persist use the same line order: version, TryPeriod, LogLength,
 * DisableWarnings.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace FoldersSync
{
	// === Program options ===
	public class Options
	{
		#region Const
		private const string msFileName="options.data";
		#endregion
		#region Members
		static public string ProdjectName="Alive Folders";
		// The first line of every data file
		static public string Version="1.0";
		// Minutes between the scheduler's checks
		static public IntParam TryPeriod=NewTryPeriod();
		// Lines that execution.log keeps
		static public IntParam LogLength=NewLogLength();
		static public bool DisableWarnings=false;
		#endregion
		// Ranges and defaults (Min, Default, Max)
		static public IntParam NewTryPeriod()
		{
			return new IntParam(1,1,60);
		}
		static public IntParam NewLogLength()
		{
			return new IntParam(10,100,2000);
		}
		// Fetch action
		static public void Fatch()
		{
			try
			{
				// All four lines are parsed before any field is set, so a missing file or a bad
				// line leaves every option at its previous value.
				FileStream f = new FileStream(msFileName, FileMode.Open, FileAccess.Read);
				StreamReader s = new StreamReader(f);
				// The version line is skipped, not checked.
				s.ReadLine();
				int nTryPeriod=Int32.Parse(s.ReadLine());
				int nLogLength=Int32.Parse(s.ReadLine());
				bool bDisableWarnings=bool.Parse(s.ReadLine());
				s.Close();
				f.Close();
				TryPeriod.Value=nTryPeriod;
				LogLength.Value=nLogLength;
				DisableWarnings=bDisableWarnings;
			}
			catch (Exception)
			{			}
			// Runs whether or not the read failed.
			TryPeriod.Normalize();
			LogLength.Normalize();
		}
		// Store action
		static public void Persist()
		{
			try
			{
				// Create overwrites any earlier file; the write order must match what Fatch reads.
				FileStream f = new FileStream(msFileName, FileMode.Create, FileAccess.Write);
				StreamWriter s = new StreamWriter(f);
				s.WriteLine(Version);
				s.WriteLine(TryPeriod.Value);
				s.WriteLine(LogLength.Value);
				s.WriteLine(DisableWarnings);
				s.Close();
				f.Close();
			}
			catch (Exception)
			{
				MessageBox.Show("Options File storing fatal error!","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
	}
}
