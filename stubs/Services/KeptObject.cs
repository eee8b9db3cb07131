// Part of the service stand-ins: each service object is made on first use, kept across scene loads.
using UnityEngine;

internal static class KeptObject
{
    internal static T Get<T>(ref T instance, string name) where T : MonoBehaviour
    {
        if (instance == null)
        {
            var go = new GameObject(name);
            Object.DontDestroyOnLoad(go);
            instance = go.AddComponent<T>();
        }
        return instance;
    }
}
