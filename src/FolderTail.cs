namespace FoldersSync
{
	using System.Resources;


	/// <summary>
	/// Works out the mirror folder by appending the last Len components of the primary path to the
	/// base secondary folder.
	/// </summary>
	public class FolderTail
	{
		int mnLen = 1;
		bool mbPreventDup = true;

		public FolderTail()
		{
		}

		public int Len
		{
			get
			{
				return mnLen;
			}
			set
			{
				mnLen = value;
			}
		}

		public bool PreventDup
		{
			get
			{
				return mbPreventDup;
			}
			set
			{
				mbPreventDup = value;
			}
		}



        /// <summary>
        /// Two lines in this order. Fetch reads them back the same way and throws on text that does
        /// not parse.
        /// </summary>
        public void Persist(ref System.IO.StreamWriter s)
        {
            s.WriteLine(mnLen);
            s.WriteLine(mbPreventDup);
        }
        public void Fetch(ref System.IO.StreamReader s)
        {
            mnLen = int.Parse(s.ReadLine ());
            mbPreventDup = bool.Parse(s.ReadLine ());
        }

		/// <summary>
		/// Scans back counting backslashes. "C:\Data\Photos\2020" with Len 2 stops on the backslash
		/// before "Photos" and returns "Photos\2020". Len 0 or an empty path gives "". A Len past the
		/// backslashes in the path gives the tail after the first one, as Inc caps it.
		/// </summary>
		public string GetTail( string sPrimFolder)
		{
			if(( mnLen == 0) || (sPrimFolder == ""))
			{
				return "";
			}
			int nSlashCount = 0;
			int i = sPrimFolder.Length-1;
			for(; i > 0; i--)
			{
				if (sPrimFolder[i] == '\\')
				{
					nSlashCount++;
				}
				if (nSlashCount == mnLen)
				{
					break;
				}
			}
			if (nSlashCount < mnLen)
			{
				i = sPrimFolder.IndexOf('\\');
			}
			return sPrimFolder.Substring(i+1);
		}

		public string GetSecFolder( string sPrimFolder, string sBaseSecFolder )
		{
			if( sBaseSecFolder == "")
			{
				return "";
			}
			string sTail = GetTail( sPrimFolder);
			// With PreventDup, a base that already ends with the tail after a backslash is returned
			// as is, so "D:\Bak\Photos\2020" is not extended again, but "D:\Bak\MyPhotos" is.
			if (sTail.Length < sBaseSecFolder.Length)
			{
				string sBaseEnd = sBaseSecFolder.Substring(sBaseSecFolder.Length-sTail.Length,sTail.Length);
				if (mbPreventDup && (sBaseEnd==sTail) && (sTail == "" || sBaseSecFolder[sBaseSecFolder.Length-sTail.Length-1] == '\\'))
				{
					return sBaseSecFolder;
				}
			} 
			string sSecFolder = "";
			if ( sBaseSecFolder.Substring( sBaseSecFolder.Length-1) == "\\")
			{
				sSecFolder = sBaseSecFolder + sTail;
			}
			else
			{
				sSecFolder = sBaseSecFolder + "\\" + sTail;
			}
			return sSecFolder;
		}

		/// <summary>
		/// Only Len is reset. PreventDup keeps its value.
		/// </summary>
		public void Clear()
		{
			mnLen =1;
		}

		/// <summary>
		/// Len is capped at the number of backslashes in the primary path. False means nothing
		/// changed.
		/// </summary>
		public bool Inc( string sPrimFolder)
		{
			int nCount = 0;
			for (int i=0 ; i < sPrimFolder.Length; i++)
			{
				if (sPrimFolder[i] == '\\')
				{
					nCount++;
				}
			}
			if (mnLen >= nCount)
				return false;
			
			mnLen++;
			return true;
		}

		/// <summary>
		/// Len never goes below 0.
		/// </summary>
		public bool Dec( string sPrimFolder)
		{
			if (mnLen == 0)
				return false;
			mnLen--;
			return true;
		}
	}
}
