/*
 * Generic singleton base that keeps one asset pool per prefab and tracks which pooled objects are
 * currently out. Start empties the store transform and builds the pools. TakeObject moves an
 * instance under the active transform and records it by its game object's instance ID.
 * ReturnObject gives the instance back to the pool it came from and drops the record.
 * ReturnObjectDelay and CLearAll only queue records, and the next Update returns everything
 * queued.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PoolManagerBase<T> : SingletonMonoBehaviour<T> where T : SingletonMonoBehaviour<T>
{
    [SerializeField]
    protected GameObject[] m_PoolPrefab;
    [SerializeField]
    protected Transform m_StoreTransform;
    [SerializeField]
    protected Transform m_ActiveTransform;

    protected List<AssetPool> m_AssetPools;
    [SerializeField]
    protected int m_PoolCount = 5;

    protected class ActivePooledObject
    {
        public AssetToken m_AssetToken;
        public AssetPool m_AssetPool;
    }

    /// <summary>
    /// Keyed by instance ID, so a lookup needs only the GameObject. An object must be returned
    /// before it can be recorded again, because Dictionary.Add throws on a duplicate key.
    /// </summary>
    protected Dictionary<int, ActivePooledObject> m_ActivePooledObjects = new Dictionary<int, ActivePooledObject>();
    /// <summary>
    /// Returns waiting for the next Update. CLearAll can add a record twice; the second return then
    /// finds no entry and does nothing.
    /// </summary>
    List<ActivePooledObject> m_RemoveList = new List<ActivePooledObject>();

    public override void Awake()
    {
        base.Awake();

        // With no store transform, unused instances are parked under this object itself.
        if (m_StoreTransform == null)
        {
            m_StoreTransform = transform;
        }
    }

    public virtual void Start()
    {
        // DestroyPools also creates the list that CreatePools appends to, so this order is
        // required.
        DestroyPools();
        CreatePools();
    }

    public virtual void Update()
    {
        CLearAllList();
    }

    public virtual void DestroyPools()
    {
        Generic.DestroyChildren(m_StoreTransform);
        m_AssetPools = new List<AssetPool>();
    }

    public virtual void CreatePools()
    {
        CreatePools(m_PoolPrefab);
    }

    public virtual void CreatePools(GameObject[] lPrefabList)
    {
        if (lPrefabList != null)
        {
            for (int i = 0; i < lPrefabList.Length; i++)
            {
                DefaultAssetFactory lAssetFactory = new DefaultAssetFactory(lPrefabList[i], CreateCallback);
                // One pool per prefab, named after the prefab and given m_PoolCount; for example,
                // three prefabs give three pools.
                AssetPool lPool = new AssetPool(lAssetFactory, lPrefabList[i].name, m_PoolCount, m_StoreTransform, false);

                lPool.UpdateInstanceCountImmediately();

                m_AssetPools.Add(lPool);
            }
        }
    }

    public virtual void CreateCallback(AssetToken lAssetToken)
    {

    }

    public virtual AssetToken TakeObject()
    {
        // Random.Range with int arguments excludes the upper bound, so with 3 pools the index is
        // 0, 1 or 2.
        return TakeObject(UnityEngine.Random.Range(0, m_AssetPools.Count));
    }

    public virtual AssetToken TakeObject(int lPoolIndex)
    {
        AssetToken lObj = null;

        // An exhausted pool gives null, so every caller must check the result.
        if (m_AssetPools[lPoolIndex].freeInstances > 0)
        {
            lObj = m_AssetPools[lPoolIndex].Take();
            lObj.assetTransform.parent = m_ActiveTransform;

            ActivePooledObject lActiveObject = new ActivePooledObject();
            lActiveObject.m_AssetToken = lObj;
            lActiveObject.m_AssetPool = m_AssetPools[lPoolIndex];

            m_ActivePooledObjects.Add(lObj.assetGameObject.GetInstanceID(), lActiveObject);
        }

        return lObj;
    }
    public virtual bool ReturnObjectDelay(GameObject lGameObject)
    {
        // Queues each object at most once; an object that is not out returns false.
        if (m_ActivePooledObjects.ContainsKey(lGameObject.GetInstanceID()) && !m_RemoveList.Contains(m_ActivePooledObjects[lGameObject.GetInstanceID()]))
        {
            m_RemoveList.Add(m_ActivePooledObjects[lGameObject.GetInstanceID()]);
            return true;
        }
        return false;
    }

    public virtual bool ReturnObject(GameObject lGameObject)
    {
        if (m_ActivePooledObjects.ContainsKey(lGameObject.GetInstanceID()))
        {
            ActivePooledObject lActiveObject = m_ActivePooledObjects[lGameObject.GetInstanceID()];
            lActiveObject.m_AssetPool.Return(lActiveObject.m_AssetToken);

            m_ActivePooledObjects.Remove(lGameObject.GetInstanceID());
            return true;
        }
        return false;
    }

    public virtual bool ReturnObject(AssetToken lAssetToken)
    {
        if (lAssetToken != null)
        {
            return ReturnObject(lAssetToken.assetGameObject);
        }
        return false;
    }

    public virtual void CLearAll()
    {
        List<ActivePooledObject> lList = new List<ActivePooledObject>(m_ActivePooledObjects.Values);
        m_RemoveList.AddRange(lList);
    }

    public virtual void CLearAllList()
    {
        if (m_RemoveList.Count > 0)
        {
            // Walks backwards so RemoveAt does not shift entries still to be visited.
            for (int i = m_RemoveList.Count - 1; i >= 0; i--)
            {
                ReturnObject(m_RemoveList[i].m_AssetToken);
                m_RemoveList.RemoveAt(i);
            }
        }
    }
}
