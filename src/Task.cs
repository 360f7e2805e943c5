/*
 * Holds one synchronization task's settings and reads and writes them as a text record with one
 * line per field. Persist and Fetch must keep the same field order, with the FolderTail's two
 * lines placed right after the base secondary folder. The secondary folder is not stored: it is
 * derived on each read from the primary folder, the base folder and the tail settings. Tasks sort
 * by name, and the daily-handling methods decide whether an at-time task is due today.
 */
namespace FoldersSync
{
	using System;

	public class Task: IComparable
	{
		#region enumerated types
		public enum TDirection
		{
			OneWay = 0,
			Bouth= 1
		}
		public enum TAutoType
		{
			NoAuto = 0,		// Нет автоматического запуска
			Peiod = 1   ,	// Через определённый промежуток времени
			AtTime= 2		// В определённое время каждый день
		}
		#endregion

		private string msName = "";
		private string msComment = "";
		private bool mbIsRunManualy = false;
		private bool mbIsEditNow = false;
		private string msPrimFolder = "";
		private string msBaseSecFolder = "";
		/// <summary>
		/// Public and held by reference; FillBy copies the reference, so a task filled from another
		/// shares and changes the same tail object.
		/// </summary>
		public FolderTail mFolderTail = new FolderTail();
		private string msInclCard = "*.*";
		private string msInclSubdir = "*";
		private string msExclCard = "";
		private string msExclSubdir = "";
		private Task.TDirection mnDirection ;
		private bool mbAllowPrimDel = false;
		private bool mbAllowSecDel = true;
		private bool mbCheckSecondaryChanged = false;
		private bool mbDistanceAbsent = false;
		private TimePeriods.Type mnSyncPeriod = TimePeriods.Type.enH1;
		/// <summary>
		/// Only the time of day matters here; IsDailyTimeReached and GetPeriodInfo both ignore the
		/// date part.
		/// </summary>
		public DateTime mdtSync = new DateTime(2000,1,1,17,0,0); //5 pm 
		private TAutoType mAutoType = TAutoType.AtTime; // В определённое время каждый день
		/// <summary>
		/// Holds the last run's short date string, compared as text with today's; empty for a new
		/// task.
		/// </summary>
		private string msLastDate = "";

		public string Name
		{
			get{ return msName; }
			set{ msName =value;  }
		}

		public string Comment
		{
			get{ return msComment; }
			set{ msComment =value;  }
		}

		public bool IsRunManualy
		{
			get{ return mbIsRunManualy; }
			set{mbIsRunManualy = value; }
		}

		public bool IsEditNow
		{
			get{ return mbIsEditNow; }
			set{ mbIsEditNow = value; }
		}

		public string PrimFolder
		{
			get{ return msPrimFolder; }
			set{ msPrimFolder =value;  }
		}

		public string BaseSecFolder
		{
			get{ return msBaseSecFolder; }
			set{ msBaseSecFolder = value; }
		}

		public string SecFolder
		{
			// Computed on each read, so changing PrimFolder, BaseSecFolder or the tail length
			// shows at once; an empty base gives an empty result.
			get{ return mFolderTail.GetSecFolder( msPrimFolder, msBaseSecFolder);}
		}

		public string InclCard
		{
			get{ return msInclCard; }
			set{ msInclCard = value; }
		}

		public string InclSubdir
		{
			get{ return msInclSubdir; }
			set{ msInclSubdir = value; }
		}

		public string ExclCard
		{
			get{ return msExclCard; }
			set{ msExclCard = value; }
		}

		public string ExclSubdir
		{
			get{ return msExclSubdir; }
			set{ msExclSubdir = value; }
		}
		public TDirection Direction
		{
			get{ return mnDirection; }
			set{ mnDirection = value;}
		}

		public bool AllowPrimDel
		{
			get{ return mbAllowPrimDel; }
			set{ mbAllowPrimDel = value; }
		}
		public bool AllowSecDel
		{
			get{ return mbAllowSecDel; }
			set{ mbAllowSecDel = value; }
		}
		public bool bCheckSecondaryChanged
		{
			get {return mbCheckSecondaryChanged;}
			set { mbCheckSecondaryChanged = value;}
		}
		public bool bDistanceAbsent
		{
			get {return mbDistanceAbsent;}
			set { mbDistanceAbsent = value;}
		}

		public TimePeriods.Type SyncPeriod
		{
			get
			{ return mnSyncPeriod; }
			set{ mnSyncPeriod =value;}
		}

		public TAutoType Autotype
		{
			get{ return mAutoType; }
			set{ mAutoType =value; }
		}
		public string GetPeriodInfo()
		{
			string sInfo = "Period: ";
			switch (mAutoType)
			{
				case TAutoType.NoAuto:
					sInfo +="Manualy execution.";
					break;
				case TAutoType.Peiod:
					sInfo +="Execution every " + TimePeriods.AsStringByType(mnSyncPeriod)+".";
					break;
				case TAutoType.AtTime:
					// "t" is the current culture's short time pattern, for example 5:00 PM for the
					// default mdtSync.
					sInfo +="Execution at " + mdtSync.ToString("t");
					break;
			}
			return sInfo;
		}
		public void Persist( ref System.IO.StreamWriter s)
		{
			s.WriteLine(msName);
			s.WriteLine(msComment);
			s.WriteLine(msPrimFolder);
			s.WriteLine(msBaseSecFolder);
			mFolderTail.Persist( ref s);
			s.WriteLine(msInclCard);
			s.WriteLine(msInclSubdir);
			s.WriteLine(msExclCard);
			s.WriteLine(msExclSubdir);
			s.WriteLine(mnDirection);
			s.WriteLine(mbAllowPrimDel);
			s.WriteLine(mbAllowSecDel);
			s.WriteLine(mbCheckSecondaryChanged);
			s.WriteLine(mbDistanceAbsent);
			// The auto type is written as its number, while direction and period are written by
			// name; Fetch parses each the same way, so both sides must change together.
			s.WriteLine(((int)mAutoType).ToString());
			s.WriteLine(mnSyncPeriod);
			s.WriteLine(mdtSync.ToString());
			s.WriteLine(msLastDate);
		}
		/// <summary>
		/// Copies every persisted field, but not the run-manually and edit-now flags.
		/// </summary>
		public void FillBy( Task Ts)
		{
			msName					=Ts.msName				;
			msComment				=Ts.msComment			;
			msPrimFolder			=Ts.msPrimFolder		;
			msBaseSecFolder			=Ts.msBaseSecFolder		;
			mFolderTail				=Ts.mFolderTail			;
			msInclCard				=Ts.msInclCard			;
			msInclSubdir			=Ts.msInclSubdir		;
			msExclCard				=Ts.msExclCard			;
			msExclSubdir			=Ts.msExclSubdir		;
			mnDirection				=Ts.mnDirection			;
			mbAllowPrimDel			=Ts.mbAllowPrimDel		;
			mbAllowSecDel			=Ts.mbAllowSecDel		;
			mbCheckSecondaryChanged	=Ts.mbCheckSecondaryChanged;
			mbDistanceAbsent		=Ts.mbDistanceAbsent	;
			mAutoType				=Ts.mAutoType			;
			mnSyncPeriod			=Ts.mnSyncPeriod		;
			mdtSync					=Ts.mdtSync				;
			msLastDate				=Ts.msLastDate			;
		}
        /// <summary>
        /// Reads the fields in exactly the order Persist writes them. A missing line or a value
        /// that doesn't parse makes the Parse calls throw.
        /// </summary>
        public void Fetch(ref System.IO.StreamReader s)
		{
			msName  = s.ReadLine ();
			msComment  = s.ReadLine();
			msPrimFolder  = s.ReadLine();
			msBaseSecFolder  = s.ReadLine();
			mFolderTail.Fetch( ref s);
			msInclCard = s.ReadLine();
			msInclSubdir  = s.ReadLine();
			msExclCard  = s.ReadLine();
			msExclSubdir  = s.ReadLine();
            mnDirection = (Task.TDirection)Enum.Parse(typeof(Task.TDirection), s.ReadLine());
			mbAllowPrimDel = bool.Parse(s.ReadLine());
			mbAllowSecDel = bool.Parse(s.ReadLine());
			mbCheckSecondaryChanged = bool.Parse(s.ReadLine());
			mbDistanceAbsent = bool.Parse(s.ReadLine());
            // Cast from int without a range check; a number outside the enum makes GetPeriodInfo
            // add nothing after "Period: ".
            mAutoType = (TAutoType)int.Parse(s.ReadLine());
            mnSyncPeriod = (TimePeriods.Type)Enum.Parse(typeof(TimePeriods.Type), s.ReadLine());
			mdtSync = DateTime.Parse(s.ReadLine());
			msLastDate = s.ReadLine();
		}

		/// <summary>
		/// Replaces backslash, asterisk, question mark and space with underscores, so "My Task\A"
		/// becomes "My_Task_A"; other characters pass through.
		/// </summary>
		static public string ConvertToFileName( string sTaskName)
		{
			string sRes = sTaskName;
			sRes = sRes.Replace("\\","_");
			sRes = sRes.Replace("*","_");
			sRes = sRes.Replace("?","_");
			sRes = sRes.Replace(" ","_");
			return sRes;
		}

		#region DailyHandling
		public void StoreLastDate()
		{
			msLastDate = DateTime.Now.ToShortDateString();
		}
		public bool WasExecutedToday()
		{
			string sToday = DateTime.Now.ToShortDateString();
			return (msLastDate.CompareTo( sToday) == 0);
		}
		/// <summary>
		/// Puts the sync time of day on today's date and is true only strictly after it, for
		/// example at 17:00:01 for a 17:00:00 sync time.
		/// </summary>
		public bool IsDailyTimeReached()
		{
			DateTime dtToday = new DateTime( DateTime.Now.Year, 
											 DateTime.Now.Month, 
											 DateTime.Now.Day,
											 mdtSync.Hour,
											 mdtSync.Minute,
											 mdtSync.Second);
			return DateTime.Now > dtToday;
		}
		#endregion
		/// <summary>
		/// Orders tasks by name with culture-sensitive string comparison; an argument that is not a
		/// Task throws on the cast.
		/// </summary>
		public int CompareTo( object obj)
		{
			Task T = (Task)obj;
			return msName.CompareTo(T.msName);
		}
	}
}
