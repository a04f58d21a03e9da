/*
 * Callback contract that receives whether a Facebook login attempt succeeded.
 */
namespace Game
{
	public interface IFacebookLoginEventListener
	{

		void FacebookLoginProcessResult(bool result);
	}
}
