/*
 * Integer setting with a minimum, default and maximum. Parse and the Value setter accept any
 * number; Normalize enforces the range by falling back to the default, and ValidationShow reports
 * an out-of-range value in a dialog.
 */
using System;

namespace FoldersSync
{
	// === Integer parameter class ===
	public class IntParam
	{
		#region Members
		private int mnMin;
		private int mnMax;
		private int mnDefault;
		private int mnValue;
		#endregion
		#region Properties
		public int Value 
		{ 
			get { return mnValue; }
			set { mnValue = value; }
		}
		#endregion
		public IntParam(int Min, int Default, int Max)
		{
			mnMin=Min;
			mnMax=Max;
			mnDefault=Default;
			mnValue=mnDefault;
		}
		// Normalize action
		public void Normalize()
		{
			if ((mnValue<mnMin)||(mnValue>mnMax))
			{
				mnValue=mnDefault;
			}
		}
		// Show if parameter is not valid
		public bool ValidationShow(string sName)
		{
			if ((mnValue>=mnMin)&&(mnValue<=mnMax))
				return true;
			IntParamValidFrm ValidFrm = new IntParamValidFrm(sName,mnMin,mnMax,mnValue);
			ValidFrm.ShowDialog();
			return false;
		}
		// Check is it digit?
		private bool IsDigit(char c)
		{
			return (c >= '0') && (c <= '9');
		}
		// Parse string to extract integer parameter
		public void Parse(string sValue)
		{
			// Keeps a leading sign and every digit and drops everything else, so "-1a2" becomes
			// "-12"; an empty input gives 0 rather than the default.
			string sd="";
			if (sValue.Length==0)
			{
				mnValue=0;
				return;
			}
			if ((sValue[0]=='+')||(sValue[0]=='-'))
			{
				sd= new String(sValue[0],1);
				for(int i=1;i<sValue.Length;i++)
					if (IsDigit(sValue[i]))
						sd=sd+sValue[i];
			}
			else
			{
				for(int i=0;i<sValue.Length;i++)
					if (IsDigit(sValue[i]))
						sd=sd+sValue[i];
			}
			try
			{
				// A string with no digits, such as "abc" or "+", or one too large for Int32,
				// throws here and falls back to the default.
				mnValue=Int32.Parse(sd);
			}
			catch (Exception)
			{
				mnValue=mnDefault;
			}
		}
	}
}
