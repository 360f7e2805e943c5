/*
 * Checks that every task setting survives a save and load through TasksArray. It also checks how
 * the secondary folder is built from its base folder and a tail of the primary folder's path.
 */
using System;
using FoldersSync;
using Xunit;

namespace AliveFolders.Tests
{
	public class TasksTests
	{
		[Fact]
		public void TasksArrayReadsBackEverySettingSortedByName()
		{
			using (new DataFolder())
			{
				Task T = new Task();
				T.Name = "Photos";
				T.Comment = "my photos";
				T.PrimFolder = "\\data\\photos\\2020";
				T.BaseSecFolder = "\\backup";
				// Lengthening the tail to two parts makes the secondary folder
				// \backup\photos\2020, checked after the load.
				T.mFolderTail.Inc(T.PrimFolder);
				T.mFolderTail.PreventDup = false;
				T.InclCard = "*.jpg;*.png";
				T.InclSubdir = "a*";
				T.ExclCard = "*.tmp";
				T.ExclSubdir = "cache";
				T.Direction = Task.TDirection.Bouth;
				T.AllowPrimDel = true;
				T.AllowSecDel = false;
				T.bCheckSecondaryChanged = true;
				T.bDistanceAbsent = true;
				T.Autotype = Task.TAutoType.Peiod;
				T.SyncPeriod = TimePeriods.Type.enH4;
				T.mdtSync = new DateTime(2000, 1, 1, 8, 30, 0);
				T.StoreLastDate();
				Task First = new Task();
				First.Name = "Docs";

				TasksArray Saved = new TasksArray();
				Saved.Add(T);
				Saved.Add(First);
				Saved.Persist();
				TasksArray Read = new TasksArray();
				Read.Fetch();
				// The tasks load in stored order, Photos then Docs, and sorting puts Docs first.
				Read.Sort();

				Assert.Equal(2, Read.Count);
				Assert.Equal("Docs", ((Task)Read[0]).Name);
				Task R = (Task)Read[1];
				Assert.Equal("Photos", R.Name);
				Assert.Equal("my photos", R.Comment);
				Assert.Equal("\\data\\photos\\2020", R.PrimFolder);
				Assert.Equal("\\backup", R.BaseSecFolder);
				Assert.Equal(2, R.mFolderTail.Len);
				Assert.False(R.mFolderTail.PreventDup);
				Assert.Equal("\\backup\\photos\\2020", R.SecFolder);
				Assert.Equal("*.jpg;*.png", R.InclCard);
				Assert.Equal("a*", R.InclSubdir);
				Assert.Equal("*.tmp", R.ExclCard);
				Assert.Equal("cache", R.ExclSubdir);
				Assert.Equal(Task.TDirection.Bouth, R.Direction);
				Assert.True(R.AllowPrimDel);
				Assert.False(R.AllowSecDel);
				Assert.True(R.bCheckSecondaryChanged);
				Assert.True(R.bDistanceAbsent);
				Assert.Equal(Task.TAutoType.Peiod, R.Autotype);
				Assert.Equal(TimePeriods.Type.enH4, R.SyncPeriod);
				// Only the time of day of the sync moment is compared.
				Assert.Equal(new TimeSpan(8, 30, 0), R.mdtSync.TimeOfDay);
				Assert.True(R.WasExecutedToday());
			}
		}

		[Fact]
		public void TheSecondaryFolderIsTheBasePlusTheTailOfThePrimaryFolder()
		{
			Task T = new Task();
			T.PrimFolder = "C:\\Data\\Photos";
			T.BaseSecFolder = "D:\\Bak\\Photos";
			// The base already ends in Photos, the primary folder's last part, so nothing is
			// appended.
			Assert.Equal("D:\\Bak\\Photos", T.SecFolder);
			T.BaseSecFolder = "D:\\Bak\\MyPhotos";
			// With a different base name, the one-part tail Photos is appended.
			Assert.Equal("D:\\Bak\\MyPhotos\\Photos", T.SecFolder);

			// The tail was made longer, then the primary folder was changed to a shorter one
			T.BaseSecFolder = "D:\\Bak";
			T.mFolderTail.Inc(T.PrimFolder);
			T.PrimFolder = "C:\\Data";
			// With the tail lengthened and the primary folder shortened to C:\Data, only Data is
			// appended.
			Assert.Equal("D:\\Bak\\Data", T.SecFolder);
		}
	}
}
