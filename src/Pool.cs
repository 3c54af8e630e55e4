/*
 * Fixed-size object pool. CreatePool must run first and fills the pool with inactive clones of a
 * prefab. GetObject then activates and returns the first inactive clone. An object counts as free
 * again once it is deactivated.
 */
using UnityEngine;

public class Pool : MonoBehaviour
{
   private GameObject[] ObjectPool;
   private GameObject ObjectToPool;

   //--------------------------------------------------
   // Functions: public 
   //--------------------------------------------------
   
   public void CreatePool(GameObject ObjectToPool, int numberOfObjects)
   {
      //Creating the pool
      ObjectPool = new GameObject[numberOfObjects];
      // Kept so that destroyed entries can be re-created in GetObject.
      this.ObjectToPool = ObjectToPool;
      
      for (int index = 0; index < ObjectPool.Length; index++)
      {            
         ObjectPool[index] = GameObject.Instantiate(ObjectToPool) as GameObject;
         ObjectPool[index].SetActive(false);
      }
   }
   
   public GameObject GetObject()
   {
      // A destroyed slot gets a fresh inactive clone during the scan, but that clone is not
      // returned in the same pass. Null means no live inactive object was found before the end.
      for (int index = 0; index < ObjectPool.Length; index++)
      {
         if (ObjectPool[index])
         {
            if (!ObjectPool[index].activeSelf)
            {
               ObjectPool[index].SetActive(true);
               return ObjectPool[index];
            }
         }
         else
         {
            ObjectPool[index] = GameObject.Instantiate(ObjectToPool) as GameObject;
            ObjectPool[index].SetActive(false);
         }
      }
      
      return null;
   }
}
