using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrivaRo.DesignPatterns.ServiceLocators
{
    /// <summary>
    /// Hands out the one service of each type: the live one when there is one, otherwise one made
    /// once on a child of the locator.
    /// </summary>
    public class ServiceLocator : SingletonMonoBehaviour<ServiceLocator>
    {
        Dictionary<Type, Component> m_Services = new Dictionary<Type, Component>();

        public T GetService<T>() where T : Component
        {
            Component lService;
            if (m_Services.TryGetValue(typeof(T), out lService) && lService != null)
            {
                return (T)lService;
            }

            T lFound = FindObjectOfType<T>();
            if (lFound == null)
            {
                GameObject lObject = new GameObject(typeof(T).Name);
                lObject.transform.SetParent(transform, false);
                lFound = lObject.AddComponent<T>();
            }

            m_Services[typeof(T)] = lFound;
            return lFound;
        }
    }
}
