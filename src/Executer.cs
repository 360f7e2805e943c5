/*
 * Synchronizes a primary and a secondary folder tree on a background thread, either for a whole
 * task list (RunAll) or for one task (RunTask). For each task, ExecTask turns the include and
 * exclude wildcard strings into the shared static card lists and builds sorted folder and file
 * lists for both sides. It then deletes on one side what is gone from the other, creates missing
 * folders and copies new or newer files. One-way tasks compare the secondary side with the primary
 * side as it is now. Two-way tasks find deletions by comparing against the lists saved at the end
 * of the previous run, and copy in both directions. All state is static, so the current task, the
 * lists and the statistics belong to whichever run is executing.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
using System.IO;

namespace FoldersSync
{
	public class Executer
	{

		/// <summary>
		/// Wildcard lists for the current task, cleared and refilled by PrepareWildCardsArrays at
		/// the start of every ExecTask; every directory scan reads them.
		/// </summary>
		public static ArrayList		maInclFilesCards	= new ArrayList();
		public static ArrayList		maInclFoldersCards	= new ArrayList();
		public static ArrayList		maExclFilesCards	= new ArrayList();
		public static ArrayList		maExclFoldersCards	= new ArrayList();

		/// <summary>
		/// Serializes WorkTask runs against each other; the task-list worker Work does not take it.
		/// </summary>
		private static object thisLock = new Object();

		/// <summary>
		/// Sorted full-path lists for each side; ExecTask rebuilds them, the delete steps refresh
		/// them, and they are persisted per task name as the next run's "old" lists.
		/// </summary>
		private	static FullNamesArray	maPrimFilesFullNames = new FullNamesArray (FullNamesArray.TType.PrimFiles);
		private	static FullNamesArray	maSecFilesFullNames  = new FullNamesArray (FullNamesArray.TType.SecFiles);
		private	static FullNamesArray	maPrimDirsFullNames  = new FullNamesArray (FullNamesArray.TType.PrimDirs);
		private	static FullNamesArray	maSecDirsFullNames   = new FullNamesArray (FullNamesArray.TType.SecDirs);
		private	static TasksArray		maAllTasks;
		private static Thread			mThread;
		private static	Task			mCurTask;
		private static	TaskStat		mTaskStat	= new TaskStat();
		private static	TaskStat		mOldTaskStat= new TaskStat();

		
		/// <summary>
		/// Reports whether the last started run is still executing; false when nothing was started
		/// or after Abort cleared the thread.
		/// </summary>
		public		bool	IsActive ()
		{
			if (mThread == null)
				return false;

			// A run counts as active until its thread ends, also while it starts or waits on a
			// lock or a dialog; a new run would take over the static mCurTask.
			if (mThread.IsAlive)
				return true;

			return false;
		}


		public		void RunAll (ref TasksArray AllTasks) 
		{
			mThread			= new Thread (new ThreadStart(Work));
			// The list is stored before Start so that Work sees it when the thread begins.
			maAllTasks		= AllTasks;
			mThread.Start();
		}


		public	void 	RunTask(Task T)
		{
			mCurTask			= T;
			// mCurTask is set before the thread starts, because WorkTask reads it without a
			// parameter.
			mThread				= new Thread (new ThreadStart(WorkTask));
			mThread.Start();
		}

		public		void	Abort ()
		{
			try                
			{
				mThread.Abort();
				LogFile.Add ("", "Synchronizing is aborted by the user.");
			}
			catch(ThreadAbortException)
			{
			}
			// Clearing the thread makes IsActive return false right away.
			mThread = null;
		}


		private static void		WorkTask ()
		{
			lock (thisLock)
			{
				ExeInfo.Clear();

				// A background thread does not keep the process alive when the application exits.
				mThread.IsBackground= true;
				ExeInfo.TaskName	= mCurTask.Name;

				ExecTask();
			}
		}


		private static void	Work ()
		{
			ExeInfo.Clear();

			mThread.IsBackground= true;
			// Tasks run one after another on this thread; each ExecTask reuses and overwrites the
			// same static lists and statistics.
			for (int i=0; i<maAllTasks.Count; i++)
			{
				mCurTask		= (Task)maAllTasks[i];
				ExeInfo.TaskName= mCurTask.Name;
			
				ExecTask();
			}

		}

			

		/// <summary>
		/// Splits a mask string on ';', ',' and spaces into separate cards appended to Ar, e.g.
		/// "*.txt; *.doc,,*.cs" gives "*.txt", "*.doc", "*.cs". An empty string adds nothing, while
		/// a leading separator adds one empty card first.
		/// </summary>
		private static void ParseWildCards (string Str, ref ArrayList Ar)
		{
			// ";" -> " "
			Str = Str.Replace(";"," ");

			// "," -> " "
			Str = Str.Replace(","," ");
			
			// "  " -> " "
			int PrevLen = Str.Length;

			// Each pass halves runs of spaces; the loop stops as soon as a pass leaves the length
			// unchanged, so four spaces take two passes to become one.
			for (int k=0; k<1000; k++)
			{
				Str = Str.Replace("  "," ");
				if (PrevLen == Str.Length)
					break;

				PrevLen = Str.Length;
			}

			// " " -> Chr(10)
			Str = Str.Replace(" ",""+(char)10);

			StringReader Reader = new StringReader(Str);
			while (true)
			{
				string Card = Reader.ReadLine();
				if (Card == null)
					break;

				Ar.Add (Card);
			}
		}



		private static void PrepareWildCardsArrays ()
		{
			maInclFilesCards.Clear();
			maInclFoldersCards.Clear();
			maExclFilesCards.Clear();
			maExclFoldersCards.Clear();

			// Each of the four strings fills its own list, so file masks and folder masks are
			// applied separately.
			ParseWildCards (mCurTask.InclCard, ref maInclFilesCards);
			ParseWildCards (mCurTask.InclSubdir, ref maInclFoldersCards);
			ParseWildCards (mCurTask.ExclCard, ref maExclFilesCards);
			ParseWildCards (mCurTask.ExclSubdir, ref maExclFoldersCards);
		}


		private	static	void	GetActualFilesList (ref DirectoryInfo DirInfo, ref FullNamesArray aDirNames, ref FullNamesArray aFilesFullNames)
		{
			// Root-folder files come first, then files of each listed subfolder; the subfolder
			// list must be built before this call.
			aFilesFullNames.Clear();
			GetFilesFromDir(DirInfo.FullName, ref aFilesFullNames);	

			foreach (string str in aDirNames)
				GetFilesFromDir(str, ref aFilesFullNames);

			// Sorting is required because DelFilesByOld looks entries up with BinarySearch.
			aFilesFullNames.Sort();
		}


		private static void GetFilesFromDir (string aDir, ref FullNamesArray aFilesFullNames)
		{
			ArrayList ExclFiles = new ArrayList();
			DirectoryInfo dirInfo = new DirectoryInfo (aDir);
			
			// Exclude file names
			foreach (string card in maExclFilesCards)
			{
				// This lookup sits outside the try, so a failure here propagates to the caller
				// instead of being logged.
				FileInfo[] files = dirInfo.GetFiles (card);

				foreach (FileInfo fi in files)
					ExclFiles.Add (fi.Name);
			}
			// The exclusion list is sorted so the BinarySearch below can test names; only a name
			// matched by an exclude card in this same folder is skipped.
			ExclFiles.Sort();
			
			// Include file names
			foreach (string card in maInclFilesCards)
			{
				try
				{
					FileInfo[] files = dirInfo.GetFiles (card);

					foreach (FileInfo fi in files)
						if (ExclFiles.BinarySearch(fi.Name) < 0)
							aFilesFullNames.Add (fi.FullName);
				}

				catch (Exception e)
				{
					LogFile.Add (mCurTask.Name, "Exception: "+e.ToString());
				}
			}
		}



		private static void GetActualDirsList (ref DirectoryInfo DirInfo, ref FullNamesArray DirsFullNames)
		{
			DirsFullNames.Clear();

			ProduceDirsList (DirInfo, ref DirsFullNames);
			DirsFullNames.Sort();
		}


		/// <summary>
		/// Recursively adds every subfolder matched by an include card and not by an exclude card
		/// in its parent, with one progress step per folder and one per finished level. Excluded
		/// folders are not descended into, so their whole subtree is left out.
		/// </summary>
		private static void ProduceDirsList (DirectoryInfo dirInfo, ref FullNamesArray aDirFullNames)
		{
			try
			{
				ArrayList	ExclFolders = new ArrayList();
				CreatExclFoldersList(dirInfo, ref ExclFolders);

				ExclFolders.Sort();

				foreach (string card in maInclFoldersCards)
				{
					DirectoryInfo[] dirs = dirInfo.GetDirectories (card);

					foreach (DirectoryInfo di in dirs)
						if (ExclFolders.BinarySearch(di.Name) < 0)
						{
							aDirFullNames.Add (di.FullName);

							ExeInfo.FileName = di.FullName;
							ExeInfo.Step();



							try
							{
								// A failure while scanning one subfolder is logged and the scan
								// continues with its siblings; folders added before the failure
								// stay in the list.
								if (di.GetDirectories().Length > 0)
									ProduceDirsList (di, ref aDirFullNames);
							}
							catch (Exception e)
							{
								LogFile.Add (mCurTask.Name, "Exeption: "+e.ToString());
							}
						}
				}
			}
			      
			catch (Exception)
			{
				// Errors at this level, such as an unreadable folder, go to the caller; for a
				// nested folder that is the logging catch above.
				throw;
			}

			ExeInfo.Step();
		}
		
		

		
		
		private static	void	ExecTask()
		{
			// The log line shows whether the task was started by hand or on its period.
			if (mCurTask.IsRunManualy)
				LogFile.Add (mCurTask.Name, "Task begin. Run manualy.");
			else  
				LogFile.Add (mCurTask.Name, "Task begin. "+mCurTask.GetPeriodInfo());

			PrepareWildCardsArrays();
			mTaskStat.Clear();

			DirectoryInfo PrimDirInfo = new DirectoryInfo (mCurTask.PrimFolder);
			DirectoryInfo SecDirInfo  = new DirectoryInfo (mCurTask.SecFolder);
			
			// Either folder missing ends the task before anything is listed, deleted or copied.
			if (PrimDirInfo == null || SecDirInfo == null || !PrimDirInfo.Exists)
			{
				Diagnostic.DoWarning (Diagnostic.TStatus.DistFolderAbsent, ref mCurTask, mCurTask.PrimFolder);
				return;
			}
			if (!SecDirInfo.Exists)
			{
				Diagnostic.DoWarning (Diagnostic.TStatus.DistFolderAbsent, ref mCurTask, mCurTask.SecFolder);
				return;
			}


			GetActualDirsList (ref PrimDirInfo, ref maPrimDirsFullNames);
			GetActualDirsList (ref SecDirInfo, ref maSecDirsFullNames);

			GetActualFilesList (ref PrimDirInfo, ref maPrimDirsFullNames, ref maPrimFilesFullNames);
			GetActualFilesList (ref SecDirInfo, ref maSecDirsFullNames, ref maSecFilesFullNames);

			// Deletions run before copying: otherwise, in a two-way task, a file deleted on one
			// side would first be copied back from the other and never be detected as deleted.
			// Folders are created before SyncFiles because File.Copy needs the target folder to
			// exist.
			DelFiles (ref PrimDirInfo, ref SecDirInfo);
			DelSubDirs (ref PrimDirInfo, ref SecDirInfo);
			
			CeateSubDirs (ref PrimDirInfo, ref SecDirInfo);
			SyncFiles();

			// The saved lists become the "old" lists for the next run, where DelFilesByOld and
			// DelDirsByOld compare against them, so they are read again to hold what this run
			// created and copied.
			GetActualDirsList (ref PrimDirInfo, ref maPrimDirsFullNames);
			GetActualDirsList (ref SecDirInfo, ref maSecDirsFullNames);
			GetActualFilesList (ref PrimDirInfo, ref maPrimDirsFullNames, ref maPrimFilesFullNames);
			GetActualFilesList (ref SecDirInfo, ref maSecDirsFullNames, ref maSecFilesFullNames);
			maPrimFilesFullNames.Persist (mCurTask.Name);
			maSecFilesFullNames.Persist  (mCurTask.Name);
			maPrimDirsFullNames.Persist  (mCurTask.Name);
			maSecDirsFullNames.Persist   (mCurTask.Name);
			mTaskStat.Persist(mCurTask.Name);

			LogFile.Add (mCurTask.Name, mTaskStat.ToString());
			LogFile.Add (mCurTask.Name, "Task end.");
		}
		


		
		private static	void	CeateSubDirs (ref DirectoryInfo PrimDirInfo, ref DirectoryInfo SecDirInfo)
		{
			// Primary folders are always mirrored to the secondary side; the reverse happens only
			// for two-way tasks.
			int CreatedCnt = CreateSubdirs (ref maPrimDirsFullNames, mCurTask.PrimFolder, mCurTask.SecFolder);
			mTaskStat.mSecDir.IncCreate (CreatedCnt);
			
			if (mCurTask.Direction == Task.TDirection.Bouth)
			{
				CreatedCnt = CreateSubdirs (ref maSecDirsFullNames, mCurTask.SecFolder, mCurTask.PrimFolder);
				mTaskStat.mPrimDir.IncCreate (CreatedCnt);
			}
		}



		
		/// <summary>
		/// One-way deletion: every secondary file with no file at the same relative path under the
		/// primary folder is deleted. For example, "D:\B\x\a.txt" with SecFolder "D:\B" is checked
		/// as PrimFolder + "\x\a.txt".
		/// </summary>
		private static	int	DelFilesByPrimActual()
		{
			int DeletedCnt=0;
		
			foreach (string str in maSecFilesFullNames)
			{
				string RelPath	 = str.Substring (mCurTask.SecFolder.Length);
				TryAddSlash (ref RelPath);
			
				string FolderToCompare = mCurTask.PrimFolder + RelPath;
				FileInfo ExistedInfo   = new FileInfo (FolderToCompare);
			
				if (!ExistedInfo.Exists)
				{
					FileInfo dFi = new FileInfo(str);

					try
					{
						dFi.Delete();

						ExeInfo.FileName = str;
						ExeInfo.Step();

						DeletedCnt++;
					}
				
					catch (Exception e)
					{
						// A file that cannot be deleted is warned about and not counted, and the
						// loop goes on.
						Diagnostic.DoWarning (Diagnostic.TStatus.FileDeleteError, ref mCurTask, dFi.Name, e.ToString());
					}
				}
			}
			return DeletedCnt;
		}

	
		
		/// <summary>
		/// Two-way deletion: entries in the list saved by the previous run but absent from the
		/// current sorted Src list were removed from the source since then, so the file at the same
		/// relative path under DistFolder is deleted if it still exists.
		/// </summary>
		private static	int	DelFilesByOld (string SrcFolder, ref FullNamesArray Src, string DistFolder, ref FullNamesArray arDist)
		{
			int DeletedCnt=0;

			FullNamesArray	Old = new FullNamesArray (Src.Type);
			// The old list has the same side type as Src, so primary is compared only with primary
			// and secondary only with secondary.
			Old.Fetch (mCurTask.Name);


			foreach (string str in Old)
			{
				if (Src.BinarySearch (str) < 0)
				{
					string RelPath	 = str.Substring (SrcFolder.Length);
					TryAddSlash (ref RelPath);

					string FolderToCompare = DistFolder + RelPath;
					FileInfo ExistedInfo   = new FileInfo (FolderToCompare);
					
					if (ExistedInfo.Exists)
					{
						try
						{
							ExistedInfo.Delete();

							ExeInfo.FileName = str;
							ExeInfo.Step();

							DeletedCnt++;
						}
						
						catch (Exception e)
						{
							Diagnostic.DoWarning (Diagnostic.TStatus.FileDeleteError, ref mCurTask, ExistedInfo.Name, e.ToString());
						}
					}
				}
			}
			return DeletedCnt;
		}



		
		private static	void	DelFiles (ref DirectoryInfo PrimDirInfo, ref DirectoryInfo SecDirInfo)
		{
			int		SecCount = 0;
			int		PrimCount = 0;

			if (mCurTask.Direction == Task.TDirection.OneWay)
			{
				if (mCurTask.AllowSecDel)
					SecCount = DelFilesByPrimActual();

			}
			
			else if (mCurTask.Direction == Task.TDirection.Bouth)
			{
				// The secondary file list is refreshed only after both calls. The second call
				// therefore still sees files just deleted by the first call as present and does
				// not take them for user deletions on the secondary side.
				if (mCurTask.AllowSecDel)
					SecCount = DelFilesByOld(mCurTask.PrimFolder, ref maPrimFilesFullNames,
								mCurTask.SecFolder, ref maSecFilesFullNames);

				if (mCurTask.AllowPrimDel)
					PrimCount = DelFilesByOld(mCurTask.SecFolder, ref maSecFilesFullNames,
								mCurTask.PrimFolder, ref maPrimFilesFullNames );
				
			}

			// A list is read again only if something was deleted from that side, so later steps
			// work on what is really on disk.
			if (SecCount > 0)
			{
				mTaskStat.mSecFiles.IncDel (SecCount);
				GetActualFilesList (ref SecDirInfo, ref maSecDirsFullNames, ref maSecFilesFullNames);
			}
			if (PrimCount > 0)
			{
				mTaskStat.mPrimFiles.IncDel (PrimCount);
				GetActualFilesList (ref PrimDirInfo, ref maPrimDirsFullNames, ref maPrimFilesFullNames);
			}
		}



		
		/// <summary>
		/// Folder counterpart of DelFilesByPrimActual: each secondary folder without a primary
		/// folder at the same relative path is removed with its contents.
		/// </summary>
		private static	int	DelDirsByPrimActual()
		{
			int	DeletedCnt=0;
			foreach (string str in maSecDirsFullNames)
			{
				string RelPath	 = str.Substring (mCurTask.SecFolder.Length);
				TryAddSlash (ref RelPath);

				string FolderToCompare		 = mCurTask.PrimFolder + RelPath;
				DirectoryInfo ExistedInfo = new DirectoryInfo (FolderToCompare);

				if (!ExistedInfo.Exists)
				{
					DirectoryInfo dDi = new DirectoryInfo (str);
					try
					{
						// Recursive delete, so a subfolder may be gone with its parent; a failure is
						// warned of and not counted.
						if (dDi.Exists)
						{
							dDi.Delete (true);
							ExeInfo.FileName = str;
							ExeInfo.Step();
							DeletedCnt++;
						}
					}
					catch (Exception e)
					{
						Diagnostic.DoWarning (Diagnostic.TStatus.FileDeleteError, ref mCurTask, dDi.Name, e.ToString());
					}
				}
			}
			return	DeletedCnt;
		}

	
		
		/// <summary>
		/// Folder counterpart of DelFilesByOld, using the saved folder lists; each match is deleted
		/// recursively with its contents.
		/// </summary>
		private static	int	DelDirsByOld (string SrcFolder, ref FullNamesArray Src, string DistFolder, ref FullNamesArray arDist)
		{
			int	DeletedCnt=0;
			FullNamesArray	Old = new FullNamesArray (Src.Type);
			Old.Fetch (mCurTask.Name);


			foreach (string str in Old)
			{
				if (Src.BinarySearch (str) < 0)
				{
					string RelPath	 = str.Substring (SrcFolder.Length);
					TryAddSlash (ref RelPath);

					string FolderToCompare		 = DistFolder + RelPath;
					DirectoryInfo ExistedInfo = new DirectoryInfo (FolderToCompare);

					if (ExistedInfo != null)
					{
						try
						{
							if (ExistedInfo.Exists)
							{
								ExistedInfo.Delete (true);
								ExeInfo.FileName = str;
								ExeInfo.Step();
								DeletedCnt++;
							}
						}
					
						catch (Exception e)
						{
							Diagnostic.DoWarning (Diagnostic.TStatus.FileDeleteError, ref mCurTask, ExistedInfo.Name, e.ToString());
						}
					}
				}
			}
			return	DeletedCnt;
		}



		
		/// <summary>
		/// Runs after DelFiles on the same rules: one-way compares with the current primary
		/// folders, two-way with the saved lists.
		/// </summary>
		private static	void	DelSubDirs (ref DirectoryInfo PrimDirInfo, ref DirectoryInfo SecDirInfo)
		{
			int SecCount =0;
			int PrimCount =0;

			if (mCurTask.Direction == Task.TDirection.OneWay)
			{
				if (mCurTask.AllowSecDel)
					SecCount = DelDirsByPrimActual();
			}

			else if (mCurTask.Direction == Task.TDirection.Bouth)
			{
				if (mCurTask.AllowSecDel)
					SecCount = DelDirsByOld (mCurTask.PrimFolder, ref maPrimDirsFullNames,
							mCurTask.SecFolder, ref maSecDirsFullNames);

				if (mCurTask.AllowPrimDel)
					PrimCount = DelDirsByOld (mCurTask.SecFolder, ref maSecDirsFullNames,
							mCurTask.PrimFolder, ref maPrimDirsFullNames );
				
			}
			if (SecCount > 0)
			{
				mTaskStat.mSecDir.IncDel (SecCount);
				GetActualDirsList (ref SecDirInfo, ref maSecDirsFullNames);
			}
			if (PrimCount > 0)
			{
				mTaskStat.mPrimDir.IncDel (PrimCount);
				GetActualDirsList (ref PrimDirInfo, ref maPrimDirsFullNames);
			}
		}



		
		/// <summary>
		/// Creates, under sDistDir, each listed folder at its relative path and counts only the
		/// folders that did not exist before.
		/// </summary>
		private static	int CreateSubdirs (ref FullNamesArray aSrcDirsFulNames, string sSrcDir, string sDistDir)
		{
			int CreatedCnt=0;
			string RelPath, FolderToCreate;
			foreach (string str in aSrcDirsFulNames)
			{
				RelPath	 = str.Substring (sSrcDir.Length);
				TryAddSlash (ref RelPath);

				FolderToCreate			 = sDistDir + RelPath;
				try
				{
					DirectoryInfo di = new DirectoryInfo (FolderToCreate);
					if (!di.Exists)
					{
						di.Create();
						CreatedCnt++;
						ExeInfo.FileName = FolderToCreate;
						ExeInfo.Step();
					}
				}
			
				catch
				{
					// A creation failure is not caught here, so it ends the whole task.
					throw;
				}
			}
			return CreatedCnt;
		}



		
		/// <summary>
		/// Adds to ExclFoldersArray the names of the direct subfolders of dirInfo that match any
		/// exclude card; a folder that has disappeared just contributes nothing.
		/// </summary>
		private static	void CreatExclFoldersList (DirectoryInfo dirInfo, ref ArrayList ExclFoldersArray)
		{
			
			foreach (string card in maExclFoldersCards)
			{
				try
				{
					DirectoryInfo[] dirs = dirInfo.GetDirectories (card);
					foreach (DirectoryInfo di in dirs)
						ExclFoldersArray.Add (di.Name);

					ExclFoldersArray.Sort();
				}
				catch (DirectoryNotFoundException)
				{
				}
			}
		}

		
		
		/// <summary>
		/// Recurses into every matched folder before checking it for exclusion, so subfolders of an
		/// excluded folder are still listed and children come before their parent.
		/// </summary>
		private static	void ProduceDirList (DirectoryInfo dirInfo, ref ArrayList aDirFullNames)
		{
			try
			{
				ArrayList	ExclFolders = new ArrayList();
				CreatExclFoldersList (dirInfo, ref ExclFolders);

				ExclFolders.Sort();

				foreach (string card in maInclFoldersCards)
				{
					DirectoryInfo[] dirs = dirInfo.GetDirectories (card);

					foreach (DirectoryInfo di in dirs)
					{
						if (di.GetDirectories().Length > 0)
							ProduceDirList (di, ref aDirFullNames);
					
						if (ExclFolders.BinarySearch(di.Name) < 0)
							aDirFullNames.Add (di.FullName);
					}
				}
			}
			
			catch (Exception)
			{
				throw;
			}
			ExeInfo.Step();
		}


		
		///<summary> Make first Char of Str even if it is  '\' - symbol.
		///</summary>
		private static	void	TryAddSlash (ref string Str)
		{
			// Makes the relative path start with '\' whether or not the source folder setting
			// ended with one, so appending it to the other folder gives a full path.
			if (Str[0] != '\\')
				Str = "\\" + Str;
		}



		/// <summary>
		/// Copies each source file to the same relative path under DistFolder when the target is
		/// missing or differs in time by more than two minutes, and returns how many it copied.
		/// </summary>
		private static	int SrcToDist (ref FullNamesArray aSrcFullNames, string SrcFolder, string DistFolder)
		{
			int	ChangeCnt=0;
			foreach (string str in aSrcFullNames)
			{
				FileInfo fi = new FileInfo(str);

				// A file listed earlier but gone now is logged and skipped.
				if (fi == null || ! fi.Exists)
				{
					LogFile.Add (mCurTask.Name, "Fatal error of get info from primary file " + str);
					continue;
				}

				string RelPath		 = str.Substring (SrcFolder.Length);
				TryAddSlash (ref RelPath);
				string dest		 = DistFolder + RelPath;

				FileInfo dFi = new FileInfo(dest);
				try
				{
					// Sp is destination time minus source time. For example, source at 10:05 and
					// destination at 10:00 gives -5 minutes: the absolute value is over 2 and the
					// source is newer, so it is overwritten. A 1-minute difference copies nothing.
					TimeSpan Sp = dFi.LastWriteTimeUtc - fi.LastWriteTimeUtc;

					// --- Destination File absent ---
					if (dFi == null || !dFi.Exists)
					{
						ExeInfo.FileName = str;
						ExeInfo.Step();
						File.Copy (str, dest);
						ChangeCnt++;
					}

							// --- Primary File is newer  ---
					else if (Math.Abs(Sp.TotalMinutes) > 2 && fi.LastWriteTimeUtc > dFi.LastWriteTimeUtc)
					{
						ExeInfo.FileName = str;
						ExeInfo.Step();
						File.Copy (str, dest, true);
						ChangeCnt++;
					}
							// --- Secondary File is newer. But one way sync  ---
					else if (Math.Abs(Sp.TotalMinutes) > 2 && fi.LastWriteTimeUtc < dFi.LastWriteTimeUtc && mCurTask.Direction == Task.TDirection.OneWay)
					{
						ExeInfo.FileName = str;
						ExeInfo.Step();
						Diagnostic.DoWarning (Diagnostic.TStatus.SecChangedBeforePrim, ref mCurTask, str); 
						File.Copy (str, dest, true);
						ChangeCnt++;
					}
				}
			
				catch (Exception)
				{
					// A copy failure is warned about with the destination name, and the loop
					// continues with the next file.
					Diagnostic.DoWarning (Diagnostic.TStatus.FileCopyErorr, ref mCurTask, dFi.Name);
				}
			}
			return	ChangeCnt;			
		}


		
		private static	void SyncFiles ()
		{
			// Primary to secondary runs first; the reverse pass for two-way tasks uses the
			// secondary list as it was before this copy.
			int ChangedCnt = SrcToDist (ref maPrimFilesFullNames, mCurTask.PrimFolder, mCurTask.SecFolder);
			mTaskStat.mSecFiles.IncCopy (ChangedCnt);
			
			if (mCurTask.Direction == Task.TDirection.Bouth)
			{
				ChangedCnt = SrcToDist (ref maSecFilesFullNames, mCurTask.SecFolder, mCurTask.PrimFolder);
				mTaskStat.mPrimFiles.IncCopy (ChangedCnt);
			}
		}
	}
}
