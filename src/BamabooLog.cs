/*
 * Reads the build number from the buildInformation JSON text asset in Resources at Start and
 * passes it, with the build config string, to MoonBug.ApplicationData. A missing asset or key is
 * logged as an error, and m_Version then keeps whatever value it already held.
 */
using System.Collections.Generic;

using BrivaRo.MiniJSON;

using UnityEngine;

public class BamabooLog : SingletonMonoBehaviour<BamabooLog>
{
    /// <summary>
    /// Information about the build that we will show in the log
    /// </summary>
    public string m_Version = string.Empty;

    private string m_BuildConfig = string.Empty;

    public string GetBuildConfig()
    {
        string debug = string.Empty;

        // Joins the two parts with a slash only when m_BuildConfig differs from the debug prefix;
        // when they match, the prefix alone is returned.
        if( debug != this.m_BuildConfig )
        {
            return debug + "/" + this.m_BuildConfig;
        }

        return debug;
    }

    // Use this for initialization
    void Start()
    {
        /* fetch the contents from buildInformation.json */
        TextAsset information = Resources.Load( "buildInformation", typeof( TextAsset ) ) as TextAsset;
        if( information != null )
        {
            var settingsDictionary = Json.Deserialize( information.text ) as Dictionary<string, object>;
            if( settingsDictionary.ContainsKey( "buildNumber" ) )
            {
                // The value is converted with ToString, so a numeric buildNumber in the JSON works
                // as well as a string.
                m_Version = settingsDictionary[ "buildNumber" ].ToString();
            }
            else
            {
                Debug.LogError( "[Application] buildInformation does not contain 'buildNumber' entry" );
            }
        }
        else
        {
            Debug.LogError( "[Application] buildInformation text asset missing. No build numbers available" );
        }

        /* broadcast the build information */
        MoonBug.ApplicationData( ApplicationDataType.APP_VERSION, "Build Number: " + this.m_Version );
        MoonBug.ApplicationData( ApplicationDataType.APP_CONFIG, "Config: " + this.GetBuildConfig() );
    }
}
