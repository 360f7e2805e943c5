using System;

namespace FoldersSync
{
	/// <summary>
	/// Tells that a value is out of its range: a message box like the About box.
	/// </summary>
	public class IntParamValidFrm : AboutFrm
	{
		public IntParamValidFrm(string sName, int nMin, int nMax, int nValue)
			: base("The value of \"" + sName + "\" must be from " + nMin.ToString() + " to " +
				nMax.ToString() + ".\r\n" + nValue.ToString() + " is not in this range.")
		{
			Text = "Invalid value";
		}
	}
}
