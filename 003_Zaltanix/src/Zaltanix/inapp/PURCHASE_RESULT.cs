/*
 * Purchase outcomes; SalesSystem treats anything but SUCCESS as an error.
 */
namespace zaltanix.inapp
{
	public enum PURCHASE_RESULT
	{
		SUCCESS,
		ERROR,
		CANCEL,
		IN_PROCESS,
	}
}
