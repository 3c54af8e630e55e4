/*
 * On Start, sends a SampleEvent log-event request with AppVersion 1000000 and logs which callback
 * answers.
 */
using UnityEngine;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public class GameSparksMakeQuest : MonoBehaviour
{

   // Use this for initialization
   public void Start()
   {
      new LogEventRequest_SampleEvent().Set_AppVersion(1000000).Send((lResponse) => {
         
         Debug.Log("We got something back from gamesparks. Good");

         // A response reaching the first callback can still carry errors, so HasErrors is checked
         // here.
         if (lResponse.HasErrors)
         {
            Debug.Log("We have some errors.");
         }
      }, (lResponse) => {

         Debug.Log("We got something back from gamesparks. Bad");

      }, 10);
   }
}
