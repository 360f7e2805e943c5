/*
 * Maps sync periods between enum values, display strings and list indexes 0 to 5, ordered from 5
 * minutes to 8 hours. Each enum value is the period's length in minutes, for example enH4 = 240.
 * Unknown input maps to enErr, "Error" or -1.
 */
namespace FoldersSync
{
	using System;

	public class TimePeriods
	{
		public enum Type
		{
			enErr	= -1,
			enMin5	= 5,
			enMin10	= 10,
			enMin30	= 30,
			enH1	= 60,
			enH4	= 240,
			enH8	= 480
		}
		public static string[] PeriodsName = new string[] {};
		private static Type mDefault = Type.enMin5;
		private Type Default
		{
			get{ return mDefault;}
		}
		/// <summary>
		/// Count of real periods, matching indexes 0 to 5 and leaving out enErr.
		/// </summary>
		private const int mnNsize = 6;
		public static int Size 
		{ 
			get {return mnNsize;} 
		}
		/// <summary>
		/// Static buffer that AsStringByType overwrites on every call before returning it.
		/// </summary>
		private static string msRet = "";

		public TimePeriods()
		{
		}
		public static string AsStringByType( Type nType)
		{
			msRet = "Error";
			switch (nType)
			{
				case Type.enMin5:  msRet ="5 minutes"; break;
				case Type.enMin10: msRet ="10 minutes"; break;
				case Type.enMin30: msRet ="30 minutes"; break;
				case Type.enH1:    msRet ="1 hour"; break;
				case Type.enH4:    msRet ="4 hours"; break;
				case Type.enH8:    msRet ="8 hours"; break;
			}
			return msRet;
		}
		public static string AsStringByIndex( int nIndex)
		{
			switch (nIndex)
			{
				case 0: return "5 minutes"; 
				case 1: return "10 minutes";
				case 2: return "30 minutes";
				case 3: return "1 hour";    
				case 4: return "4 hours";   
				case 5: return "8 hours";   
				default: return "Error";
			}
		}

		/// <summary>
		/// Exact, case-sensitive match on the strings AsStringByType returns, so each period
		/// converts to a string and back unchanged.
		/// </summary>
		public static Type AsTypeByString( string Str)
		{
			switch (Str)
			{
				case "5 minutes":	return Type.enMin5;  
				case "10 minutes":	return Type.enMin10; 
				case "30 minutes":	return Type.enMin30; 
				case "1 hour":		return Type.enH1;    
				case "4 hours":		return Type.enH4;    
				case "8 hours":		return Type.enH8;    
				default:			return Type.enErr;
			}
		}
		public static Type AsTypeByIndex( int nIndex)
		{
			switch (nIndex)
			{
				case 0: return Type.enMin5; 
				case 1: return Type.enMin10;
				case 2: return Type.enMin30;
				case 3: return Type.enH1;    
				case 4: return Type.enH4;   
				case 5: return Type.enH8;   
				default: return Type.enErr;
			}
		}

		public static int AsIndexByType( Type nType)
		{
			switch (nType)
			{
				case Type.enMin5:  return 0; 
				case Type.enMin10: return 1;
				case Type.enMin30: return 2;
				case Type.enH1:    return 3;    
				case Type.enH4:    return 4;   
				case Type.enH8:    return 5;   
				default:		   return -1;
			}
		}

	}
}
