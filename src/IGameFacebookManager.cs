/*
 * Checks Facebook login and account state; disconnect reports its result through a bool callback.
 */
using System;

public interface IGameFacebookManager
{
	bool IsLoggedIn();

	bool HasFacebookAccount();

	void DisconnectFacebook(Action<bool> lCallback);
}
