// Stand-in for the vendor's order and registration service, which this machine cannot reach.
// Its order call answers not paid, and its key check always refuses, whatever the key.
namespace FoldersSync
{
	public class RegService
	{
		// True when the order is paid
		static public bool PlaceOrder(int nIdent1, int nIdent2)
		{
			return false;
		}
		// True when the key is accepted
		static public bool CheckKey(int nIdent1, int nIdent2, string sKey)
		{
			return false;
		}
	}
}
