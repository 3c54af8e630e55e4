using System;

namespace BrivaRo.Adverts
{
	/// <summary>
	/// Chooses and shows adverts by sector name.
	/// </summary>
	public interface IAdManager
	{
		/// <summary>
		/// Told when the app is paused (true) or resumed (false).
		/// </summary>
		void handleActiveStateChange(bool paused);

		bool isAdSectorAvailable(string lSectorName);

		/// <summary>
		/// Shows an advert of the sector; the callback always gets a result, Failed when none
		/// could be shown.
		/// </summary>
		void showAd(string lSectorName, Action<AdvertDisplayResult> callback);
	}
}
