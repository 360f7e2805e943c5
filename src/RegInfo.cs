/*
 * Trial state for the program: Init records the product identifiers and shows a reminder with the
 * days since first start while unregistered. The identifiers are passed to RegService for ordering
 * and key checks, so Init must run before OrderNow, Register or EnterKey. Registration is held
 * only in memory in mbRegistered, which only Register sets.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace FoldersSync
{
	// === Trial and registration ===
	public class RegInfo
	{
		#region Const
		private const string msFileName="registration.data";
		#endregion
		#region Members
		// The product's identification for the order and key service
		static private int mnIdent1;
		static private int mnIdent2;
		static private bool mbRegistered=false;
		#endregion
		#region Properties
		static public bool Trial { get { return !mbRegistered; } }
		#endregion
		// Shows the trial reminder at start
		static public void Init(int nIdent1, int nIdent2)
		{
			mnIdent1=nIdent1;
			mnIdent2=nIdent2;
			int nDays=DaysUsed();
			if (Trial)
			{
				TrialWarningFrm TrialFrm = new TrialWarningFrm(nDays);
				TrialFrm.ShowDialog();
			}
		}
		// Whole days since the first start, whose date is written on the first start
		static public int DaysUsed()
		{
			// Now is the fallback: if the file cannot be written or read, the result is 0 days.
			DateTime dtFirst=DateTime.Now;
			try
			{
				if (!File.Exists(msFileName))
				{
					StreamWriter w = new StreamWriter(msFileName);
					w.WriteLine(Options.Version);
					// Written and parsed in the current culture's format; if the parse fails,
					// dtFirst stays Now and the count is 0.
					w.WriteLine(dtFirst.ToString());
					w.Close();
				}
				StreamReader s = new StreamReader(msFileName);
				s.ReadLine();
				dtFirst=DateTime.Parse(s.ReadLine());
				s.Close();
			}
			catch (Exception)
			{			}
			// The cast truncates: 2.9 days gives 2.
			return (int)(DateTime.Now-dtFirst).TotalDays;
		}
		static public void OrderNow()
		{
			if (!RegService.PlaceOrder(mnIdent1,mnIdent2))
				MessageBox.Show("The order was not completed. The program stays a trial version.",
					"Order",MessageBoxButtons.OK,MessageBoxIcon.Information);
		}
		// The key check; an accepted key ends the trial
		static public bool Register(string sKey)
		{
			// A rejected key leaves the flag as it was, so once a key is accepted, later calls
			// return true whatever the key.
			if (RegService.CheckKey(mnIdent1,mnIdent2,sKey))
				mbRegistered=true;
			return mbRegistered;
		}
		static public void EnterKey()
		{
			Form KeyFrm = new Form();
			TextBox KeyBox = new TextBox();
			Button OK = new Button();
			KeyFrm.Text = "Enter Key";
			KeyFrm.FormBorderStyle = FormBorderStyle.FixedDialog;
			KeyFrm.StartPosition = FormStartPosition.CenterScreen;
			KeyFrm.ClientSize = new System.Drawing.Size(296, 64);
			KeyBox.SetBounds(16, 12, 264, 20);
			OK.SetBounds(220, 38, 60, 20);
			OK.Text = "OK";
			OK.DialogResult = DialogResult.OK;
			KeyFrm.AcceptButton = OK;
			KeyFrm.Controls.AddRange(new Control[] { KeyBox, OK });
			if (KeyFrm.ShowDialog() != DialogResult.OK)
				return;
			// A blank key, after trimming, gets a warning and never reaches Register.
			if (KeyBox.Text.Trim() == "")
				MessageBox.Show("Please enter the key.","Registration",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			else if (!Register(KeyBox.Text.Trim()))
				MessageBox.Show("The key is not valid.","Registration",MessageBoxButtons.OK,MessageBoxIcon.Error);
		}
	}
}
