/*
 * Adapts the generic metrics module interface to the Flurry analytics singleton. Init starts a
 * session only when the init dictionary holds a value under INIT_PARAM_KEY. LogEvent forwards an
 * event by name, with its parameters turned into strings. LogTransaction reuses LogEvent under the
 * name "Transaction". The category argument is not passed to Flurry, and the pause and dispose
 * hooks do nothing.
 */
using System;
using System.Collections.Generic;

namespace BrivaRo.Metrics
{
	public class FlurryAnalyticsModule : MetricsModule
	{
		public const string INIT_PARAM_KEY = "FlurryKey";

		public override void Init(Dictionary<string, object> lInitParams = null)
		{
			// The value is cast straight to string, so a non-string value under the key throws
			// InvalidCastException instead of reaching the log branch.
			if ( lInitParams != null && lInitParams.ContainsKey( FlurryAnalyticsModule.INIT_PARAM_KEY ) == true )
			{
				KHD.SingletonCrossSceneAutoCreate<KHD.FlurryAnalytics>.Instance.StartSession( string.Empty, ( string ) lInitParams[FlurryAnalyticsModule.INIT_PARAM_KEY], false );
			}
			else
			{
				MetricsManager.Log( string.Format( "[FlurryAnalyticsModule] Unable to initialize Flurry Analytics, must supply an init parameter with the key '{0}'", FlurryAnalyticsModule.INIT_PARAM_KEY ) );
			}
		}

		public override void LogEvent(string lCategory, string lName, Dictionary<string, object> lParams)
		{
			if ( lParams == null || lParams.Count == 0 )
			{
				KHD.SingletonCrossSceneAutoCreate<KHD.FlurryAnalytics>.Instance.LogEvent( lName );
			}
			else
			{
				// An event over the limit is dropped entirely after logging, not trimmed to ten
				// parameters.
				if ( lParams.Count > 10 )
				{
					MetricsManager.Log( "[FlurryAnalyticsModule] Max parameters for flurry (10) exceeded for event:" + lName + " Parameter count:" + lParams.Count );
					return;
				}

				Dictionary<string, string> lStringParameters = new Dictionary<string, string>();

				foreach ( KeyValuePair<string, object> kvp in lParams )
				{
					// Each value is turned into text with ToString, so a null value throws here.
					lStringParameters.Add( kvp.Key, kvp.Value.ToString() );
				}
				KHD.SingletonCrossSceneAutoCreate<KHD.FlurryAnalytics>.Instance.LogEventWithParameters( lName, lStringParameters );
			}
		}

		public override void LogTransaction( string lCategory, string lProductId, decimal lPrice, string lCurrency, string lReceipt, string lSignature )
		{
			// Price is formatted with decimal.ToString under the current culture, so 0.99m may
			// become "0.99" or "0,99"; receipt and signature are not sent.
			LogEvent( lCategory, "Transaction", new Dictionary<string, object>() { { "Product", lProductId }, { "Currency", lCurrency }, { "Price", lPrice.ToString() } } );
		}

		public override void ApplicationPaused(bool lPausedState)
		{
		}

		public override void Dispose()
		{
		}

	}

}
