using System;
using System.Collections.Generic;

namespace BrivaRo.Adverts
{
	/// <summary>
	/// One advert network. Sectors hand it their tag, the name the network knows that sector by.
	/// </summary>
	public interface IAdProvider
	{
		/// <summary>
		/// The network's name, as the server's priority lists spell it (compared ignoring case).
		/// </summary>
		string getName();

		/// <summary>
		/// Starts the network with the game's parameters and every tag it will be asked for.
		/// </summary>
		void init(Dictionary<string, object> initParameters, string[] tags);

		bool isAvailable(FFAdSector.AdType type, string tag);

		/// <summary>
		/// Shows an advert; the callback gets the result once it closes.
		/// </summary>
		void showAd(FFAdSector.AdType type, string tag, Action<AdvertDisplayResult> callback);
	}
}
