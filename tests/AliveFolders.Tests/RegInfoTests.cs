/*
 * Checks the trial day count kept in registration.data, and that a key is refused while the trial
 * stays on.
 */
using System;
using System.IO;
using FoldersSync;
using Xunit;

namespace AliveFolders.Tests
{
	public class RegInfoTests
	{
		[Fact]
		public void TheFirstStartDateIsWrittenOnceAndCountedInDays()
		{
			using (new DataFolder())
			{
				Assert.Equal(0, RegInfo.DaysUsed());
				string sFirst = File.ReadAllText("registration.data");
				Assert.Equal(0, RegInfo.DaysUsed());
				Assert.Equal(sFirst, File.ReadAllText("registration.data"));

				// A start date set back 45 days counts as 45 days used.
				File.WriteAllLines("registration.data", new string[] { Options.Version, DateTime.Now.AddDays(-45).ToString() });
				Assert.Equal(45, RegInfo.DaysUsed());
			}
		}

		[Fact]
		public void AKeyIsRefusedAndTheTrialStays()
		{
			Assert.False(RegInfo.Register("ABCD-1234-EFGH-5678"));
			Assert.True(RegInfo.Trial);
		}
	}
}
