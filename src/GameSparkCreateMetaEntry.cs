/*
 * Authenticates against the GameSparks REST service and then posts an update to one of the game's
 * Mongo collections. The steps run in a strict order. User credentials give an access token, that
 * token plus the API key gives a JWT, and the JWT authorizes the POST of m_Data. If the auth
 * request at either of the first two stages reports an HTTP error, the coroutine logs it and
 * stops. The final response code is only logged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System.Text;
using UnityEngine.Networking;

[AdvancedInspector.AdvancedInspector(true, true)]
public class GameSparkCreateMetaEntry : MonoBehaviour
{
   [SerializeField]
   private string m_Username = "builder@studio.example";
   [SerializeField]
   private string m_Password = "YOUR_PASSWORD";
   [SerializeField]
   private string m_ApiKey = "YOUR_API_KEY";
   [SerializeField]
   private string m_Collection = "meta.StaticData";
   [SerializeField]
   private string m_Data = "{\"multi\":false,\"query\":{\"AppVersion\":1000000},\"update\":{\"AppVersion\":222,\"Timestamp\":222,\"Data\":0},\"upsert\":true}";

   [AdvancedInspector.Inspect]
   private void CreateMenuEntry()
   {      
      // Runs as a coroutine because each request is awaited with yield before the next one is
      // built.
      StartCoroutine(UploadData()); 
   }

   IEnumerator UploadData()
   {           
      UnityWebRequest lUserAuth = new UnityWebRequest("https://auth.gamesparks.net/restv2/auth/user", "GET");
      // Basic auth header: base64 of the UTF-8 bytes of "username:password".
      lUserAuth.SetRequestHeader("Authorization", "Basic " + System.Convert.ToBase64String(Encoding.UTF8.GetBytes(m_Username + ":" + m_Password)));
      lUserAuth.downloadHandler = new DownloadHandlerBuffer();

#pragma warning disable 618
      yield return lUserAuth.Send();
#pragma warning restore 618

      if (lUserAuth.isHttpError)
      {
         Debug.LogError("Could not authenticate the user.");
         yield break;
      }

      Dictionary<string, object> lUserAuthResponse = Json.Deserialize(lUserAuth.downloadHandler.text) as Dictionary<string, object>;
      // This access token is the only value carried into the game-auth request.
      string XGSAccessToken = lUserAuthResponse["X-GSAccessToken"] as string;

      UnityWebRequest lGameAuth = new UnityWebRequest("https://auth.gamesparks.net/restv2/auth/game/" + m_ApiKey + "/jwt", "GET");
      lGameAuth.SetRequestHeader("X-GSAccessToken", XGSAccessToken);
      lGameAuth.downloadHandler = new DownloadHandlerBuffer();

#pragma warning disable 618
      yield return lGameAuth.Send();
#pragma warning restore 618

      if (lGameAuth.isHttpError)
      {
         Debug.LogError("Could not authenticate the game.");
         yield break;
      }

      Dictionary<string, object> lGameAuthResponse = Json.Deserialize(lGameAuth.downloadHandler.text) as Dictionary<string, object>;
      // This JWT is the only credential sent with the collection update.
      string XGSJWT = lGameAuthResponse["X-GS-JWT"] as string;
      
      // Now try to create the entry!
      UnityWebRequest lRequest = new UnityWebRequest("https://" + m_ApiKey + ".preview.cluster.gamesparks.net/restv2/game/" + m_ApiKey + "/mongo/collection/" + m_Collection + "/update", "POST");
      lRequest.SetRequestHeader("X-GS-JWT", XGSJWT);
      // m_Data is sent unchanged as raw UTF-8 JSON. With the default value, it upserts a document
      // matching AppVersion 1000000.
      byte[] lData = System.Text.Encoding.UTF8.GetBytes(m_Data);
      UploadHandlerRaw lUpHandler = new UploadHandlerRaw(lData);
      lUpHandler.contentType = "application/json;charset=UTF-8";
      lRequest.uploadHandler = lUpHandler;

      yield return lRequest.Send();

      // Only the status code is logged, because no download handler is attached to read a body.
      Debug.Log(lRequest.responseCode);
   }
}
