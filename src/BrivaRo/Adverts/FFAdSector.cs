/*
 * Builds a priority-ordered list of ad providers for one named sector and sends each display
 * request to the first provider that reports itself available. The constructor sets the order from
 * a list of names. isReady and showAd then walk that order, asking each provider about the
 * sector's type and the tag the entry holds.
 */
using System;
using System.Collections.Generic;
using EvneDor.AdPriority;

namespace BrivaRo.Adverts
{
    
	public class FFAdSector
	{
		public enum AdType
		{
			Unknown,
			Interstitial,
			RewardedVideo,
			OfferWall,
		}

		public string sectorName { get; private set; }
		public AdType sectorType { get; private set; }

		/** Specifies a list providers to display content in this sector*/
		private List<ProviderEntry> _providerEntries = null;
		
		public AdPriority.AdSectorMetaData metaData { get; private set; }
		
		private FFAdSector() {}
		
		
		/// <summary>
		/// Entries follow the order of the names, not of the plugins. For example, order ["a","B"]
		/// with plugins "b","A" gives A then b. Names are matched case-insensitively, and only the
		/// first matching plugin is taken. A name with no matching plugin adds no entry.
		/// </summary>
		public FFAdSector(string name, AdType type, string[] order, List<IAdProvider> plugins, AdPriority.AdSectorMetaData meta)
		{
			FuzzNetAdManager.DebugLog("Create Ad Sector " + name);
			sectorName = name;
			sectorType = type;
			metaData = meta;
			_providerEntries = new List<ProviderEntry>(order.Length);
			for (int i = 0; i < order.Length; i++)
			{
				for (int j = 0; j < plugins.Count; j++)
				{
					if (plugins[j].getName().ToLower().Equals(order[i].ToLower()))
					{
						string tag = null;
						// Without metadata, each tag stays null.
						if (metaData != null)
						{
							tag = metaData.ParsePluginTag(plugins[j].getName());
						}

						_providerEntries.Add(new ProviderEntry{provider = plugins[j], tag = tag});
						FuzzNetAdManager.DebugLog(string.Format("Created Ad Sector:{0} with tag:{1}", name, tag));
						break;
					}
				}
			}
			FuzzNetAdManager.DebugLog("Create Ad Sector " + name + " Complete");
		}

		/** Checks each provider for a valid ready state*/
		public bool isReady()
		{
			// True as soon as any entry is available; false for an empty list.
			for (int i = 0; i < _providerEntries.Count; i++)
			{
				if (_providerEntries[i].isAvailable(sectorType))
				{
					return true;
				}
			}

			return false;
		}
		
		/**Displays Ad to user. Result arrives in callback*/
		public void showAd(Action<AdvertDisplayResult> callback)
		{
			bool adDisplayed = false;
			// Only the highest-priority available provider is asked to show, and it alone calls
			// back.
			for (int i = 0; i < _providerEntries.Count; i++)
			{
				if (_providerEntries[i].isAvailable(sectorType))
				{
					FuzzNetAdManager.DebugLog(string.Format("Showing advert with provider:{0} with tag:{1}", _providerEntries[i].provider.getName(), _providerEntries[i].tag));
					_providerEntries[i].showAd(sectorType, callback);
					adDisplayed = true;
					break;
				}
			}

			if (!adDisplayed)
			{
				// When nothing is available, the caller gets Failed at once.
				if (callback != null) callback(AdvertDisplayResult.Failed);
			}
		}
		
		private class ProviderEntry
		{
			public IAdProvider provider;
			public string tag; //identifying string given to the plugin

			public bool isAvailable(AdType type)
			{
				return provider.isAvailable(type, tag);
			}

			public void showAd(AdType type, Action<AdvertDisplayResult> callback)
			{
				provider.showAd(type, tag, callback);
			}
		}
	}
}
