using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FoldersSync;
using Xunit;

namespace AliveFolders.Tests
{
	public class WindowTests
	{
		// Calls one of MainFrm's own event handlers, as its menu item or button does
		private static void Click(MainFrm Frm, string sHandler)
		{
			typeof(MainFrm).GetMethod(sHandler, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(Frm, new object[] { null, EventArgs.Empty });
			Application.DoEvents();
		}

		[Fact]
		public void HelpIndexRunsTheHelpViewerOnTheHelpFile()
		{
			using (DataFolder D = new DataFolder())
			{
				string sBin = Directory.CreateDirectory(Path.Combine(D.Path, "bin")).FullName;
				string sViewer = Path.Combine(sBin, "hh.exe");
				File.WriteAllText(sViewer, "#!/bin/sh\necho \"$1\" > \"$PWD/viewer.out\"\n");
				Process.Start(new ProcessStartInfo("chmod", "+x " + sViewer) { UseShellExecute = false }).WaitForExit();
				string sPath = Environment.GetEnvironmentVariable("PATH");
				Environment.SetEnvironmentVariable("PATH", sBin + ":" + sPath);
				MainFrm Frm = new MainFrm(false);
				try
				{
					Click(Frm, "IndexMenu_Click");
					string sOut = Path.Combine(D.Path, "viewer.out");
					for (int i = 0; i < 200 && !File.Exists(sOut); i++)
						Thread.Sleep(50);
					Thread.Sleep(100);
					Assert.Equal("AliveFolders.chm", File.ReadAllText(sOut).Trim());
				}
				finally
				{
					Environment.SetEnvironmentVariable("PATH", sPath);
					Frm.Dispose();
				}
			}
		}

		[Fact]
		public void HideAndCloseBoxHideTheWindowAndTrayOpenShowsIt()
		{
			using (new DataFolder())
			{
				MainFrm Frm = new MainFrm(false);
				Frm.Show();
				Application.DoEvents();
				Click(Frm, "HideBtn_Click");
				Assert.False(Frm.Visible);
				Click(Frm, "menuOpenItem_Click");
				Assert.True(Frm.Visible);
				Assert.Equal(FormWindowState.Normal, Frm.WindowState);
				Frm.Close();
				Application.DoEvents();
				Assert.False(Frm.Visible);
				Assert.False(Frm.IsDisposed);
				Frm.Dispose();
			}
		}
	}
}
