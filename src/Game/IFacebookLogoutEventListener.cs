/*
 * Callback contract that receives whether a Facebook logout attempt succeeded.
 */
namespace Game
{
	public interface IFacebookLogoutEventListener
	{
		void FacebookLogoutProcessResult(bool result);
	}
}
