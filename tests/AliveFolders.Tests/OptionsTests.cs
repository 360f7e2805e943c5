/*
 * Checks four things: the options survive a save and load, stored values out of range are brought
 * back into range, the execution log is trimmed to the set length, and an integer option parses
 * typed text in a set way.
 */
using System;
using System.IO;
using FoldersSync;
using Xunit;

namespace AliveFolders.Tests
{
	public class OptionsTests
	{
		[Fact]
		public void OptionsAreSavedAndFetchedAndOutOfRangeValuesNormalized()
		{
			using (new DataFolder())
			{
				Options.TryPeriod.Value = 7;
				Options.LogLength.Value = 250;
				Options.DisableWarnings = true;
				Options.Persist();
				Options.TryPeriod = Options.NewTryPeriod();
				Options.LogLength = Options.NewLogLength();
				Options.DisableWarnings = false;
				Options.Fatch();
				Assert.Equal(7, Options.TryPeriod.Value);
				Assert.Equal(250, Options.LogLength.Value);
				Assert.True(Options.DisableWarnings);

				// Stored values out of range: a try period of 0 is read back as 1, and a log
				// length of 5000 as 100.
				File.WriteAllLines("options.data", new string[] { Options.Version, "0", "5000", "False" });
				Options.Fatch();
				Assert.Equal(1, Options.TryPeriod.Value);
				Assert.Equal(100, Options.LogLength.Value);
				Assert.False(Options.DisableWarnings);
			}
		}

		[Fact]
		public void ExecutionLogKeepsLogLengthNewestLines()
		{
			using (new DataFolder())
			{
				Options.LogLength.Value = 10;
				for (int i = 0; i < 12; i++)
					LogFile.Add("", "Line " + i);
				string[] asLines = File.ReadAllLines("execution.log");
				Assert.Equal(10, asLines.Length);
				Assert.EndsWith("Line 11", asLines[0]);
				Assert.EndsWith("Line 2", asLines[9]);
			}
		}

		[Fact]
		public void IntParamParsesTheDialogsTextAsDigitsOrTheDefault()
		{
			IntParam P = Options.NewTryPeriod();
			P.Parse("1a2");
			Assert.Equal(12, P.Value);
			P.Parse("-5");
			Assert.Equal(-5, P.Value);
			P.Parse("");
			Assert.Equal(0, P.Value);
			P.Parse("abc");
			Assert.Equal(1, P.Value);
			P.Parse("99999999999");
			Assert.Equal(1, P.Value);
			P.Value = 60;
			Assert.True(P.ValidationShow("Check the schedule every (minutes)"));
		}
	}
}
