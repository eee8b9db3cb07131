/*
 * Checks connectivity by resolving a host name through DNS and reports the result to a
 * caller-supplied callback, which is then reset to a no-op. The component is reached through a
 * scene-wide singleton.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using UnityEngine;

public class InternetChecker : MonoBehaviour
{
    private static InternetChecker instance;

    public static InternetChecker Instance
    {
        get
        {
            // Falls back to searching the scene when no instance's Awake has run yet.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(InternetChecker)) as InternetChecker;
            }

            return instance;
        }
    }

    Action<bool> connectionResult = (a) => { };

    private void Awake()
    {
        instance = this;
    }

    public void IsConnected(Action<bool> result)
    {
        connectionResult = result;
        IPAddress[] HostIP = null;
        try
        {
            // Synchronous lookup, so the calling thread waits until resolution finishes or fails.
            HostIP = Dns.GetHostAddresses("example.com");
        }
        catch (Exception e)
        {
            connectionResult(false);
            connectionResult = (a) => { };
            Logger.LogException(e);
        }
        // After a failed lookup the handler is already the no-op, so this block's false reaches
        // nothing and the caller hears only one result.
        try
        {
            if (HostIP != null && HostIP.Length > 0)
            {
                connectionResult(true);
                connectionResult = (a) => { };
            }
            else
            {
                connectionResult(false);
                connectionResult = (a) => { };
            }
        }

        catch (Exception e)
        {
            connectionResult(false);
            connectionResult = (a) => { };
            Logger.LogException(e);
        }
    }
}
