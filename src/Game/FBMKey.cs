/*
 * Lists the user id, name and score as enum keys.
 */
namespace Game
{
	public enum FBMKey
	{

		userId,
		name,
		score,
	}
}
