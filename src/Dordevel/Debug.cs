using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// Inside Dordevel this shadows UnityEngine.Debug, so logging there follows
    /// DordevelSettings.Logging.
    /// </summary>
    public static class Debug
    {
        public static void Log(string message)
        {
            if (DordevelSettings.Logging)
            {
                UnityEngine.Debug.Log(message);
            }
        }
        public static void LogError(object message)
        {
            if (DordevelSettings.Logging)
            {
                UnityEngine.Debug.LogError(message);
            }
        }
    }
}
