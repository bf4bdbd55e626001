/*
 * Lazily created singleton around the Facebook SDK. InitFB starts the SDK, or only logs an app
 * activation if it is already started. The init callback then activates the app and either calls
 * Login or sets IsInitialized. The SendEvent overloads log app events only once FB reports it is
 * initialized, and drop them otherwise.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class FBMan 
{
    // Singleton
    private static FBMan _instance = null;

    public static FBMan Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FBMan();
            }
            
            return _instance;
        }
    }

    public bool IsInitialized { get; private set; }

    void Awake()
    {
    }

    public void InitFB()
    {
        Awake();
        if (!FB.IsInitialized)
        {
            FB.Init(OnFacebookInitComplete);
        }
        else
        {
            // On repeat calls the SDK is not re-initialized; only an activation is logged.
            FB.ActivateApp();
        }
    }

    private void OnFacebookInitComplete()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        if (FB.IsLoggedIn)
        {
            Login();
        }
        else
        {
            IsInitialized = true;
        }
    }

    public static void SendEvent(string name)
    {
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(name);
        }
    }

    public static void SendEvent(string name, Dictionary<string, object> parameters)
    {
        if (FB.IsInitialized)
        {
            // No value to sum is passed, only the parameters.
            FB.LogAppEvent(name, null, parameters);
        }
    }

    #region Logout

    public void Logout()
    {
    }

    #endregion

    #region Login / Logout

    public void Login()
    {
    }
    #endregion
}
