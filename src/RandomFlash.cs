/*
 * Turns target on for duration seconds after each random wait between minTime and maxTime. The
 * target is visible while the countdown is below zero, and a new wait starts once it passes
 * -duration.
 */
using UnityEngine;

public class RandomFlash : MonoBehaviour {
 
     public GameObject target;
     private float countdown;
     public float minTime = 1.0f; 
     public float maxTime = 3.0f;
 
     public float duration = 0.1f;
 
 
     public void OnEnable()
     {
         countdown = Random.Range(minTime,maxTime);
     }
 
     public void Update()
     {
         countdown -= Time.deltaTime;
         if ( countdown < 0.0f )
         {
             target.SetActive(true  );
         }
         else target.SetActive( false  );
         if ( countdown < -duration )
         {
             countdown = Random.Range(minTime,maxTime);
         }
     }
}
