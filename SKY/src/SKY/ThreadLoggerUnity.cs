/*
 * Writes messages to the Unity console with a wall-clock prefix to four fractional seconds. It
 * builds a fresh string on each call instead of using Util.UnityLog's shared buffer and Time.time.
 */
using UnityEngine;
using System;

namespace SKY
{
    public class ThreadLoggerUnity : ILogger
    {
        public void Log(Util.LogType type, string format, params object[] args)
        {
            // Any value other than the three cases is dropped silently.
            switch(type)
            {
                case Util.LogType.Log:
                    Debug.Log(string.Format("[{0:HH:mm:ss.ffff}]{1}", DateTime.Now, Util.FormatToText(format, args)));
                    break;
                case Util.LogType.Error:
                    Debug.LogError(string.Format("[{0:HH:mm:ss.ffff}]{1}", DateTime.Now, Util.FormatToText(format, args)));
                    break;
                case Util.LogType.Warning:
                    Debug.LogWarning(string.Format("[{0:HH:mm:ss.ffff}]{1}", DateTime.Now, Util.FormatToText(format, args)));
                    break;
            }
        }
    }

}
