using System.Collections.Generic;

public static class Analytics
{
    public static void Initialize()
    {
        FBMan.Instance.InitFB();
    }

    /// <summary>
    /// The arguments after the name are key, value pairs.
    /// </summary>
    public static void SendEvent(string name, params object[] keysAndValues)
    {
        var parameters = new Dictionary<string, object>();
        for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
        {
            parameters[(string)keysAndValues[i]] = keysAndValues[i + 1];
        }
        FBMan.SendEvent(name, parameters);
    }
}
