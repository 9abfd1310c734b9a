using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// Game log with a level and a type, written to the engine log.
    /// </summary>
    public class LogManager : Singleton<LogManager>
    {
        public enum ELogLevel
        {
            ELL_Core,
        }

        public enum ELogType
        {
            ELT_Warning,
        }

        public void Log(string message, ELogLevel level, ELogType type)
        {
            string text = "[" + level + "] " + message;
            switch (type)
            {
                case ELogType.ELT_Warning:
                    Debug.LogWarning(text);
                    break;
                default:
                    Debug.Log(text);
                    break;
            }
        }
    }
}
