/*
 * Gives any MonoBehaviour type a lazy Instance. It returns the cached T, or else the first T found
 * in the loaded scenes. Failing both, it creates a GameObject named after T, adds a T to it and
 * keeps that object across scene loads.
 */
using UnityEngine;

public class SingletonMono<T>  : MonoBehaviour  where T :MonoBehaviour
{
    private static volatile T instance;

    private static object syncRoot = new Object();

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = FindObjectOfType<T>();
                        // A T found in the scene is returned without being marked
                        // DontDestroyOnLoad.
                        if (instance == null)
                        {
                            GameObject gameObject = new GameObject();
                            gameObject.name = typeof(T).Name;
                            instance = gameObject.AddComponent<T>();
                            DontDestroyOnLoad(gameObject);
                        }
                    }

                }

            }

            return instance;
        }
    }

    
}
