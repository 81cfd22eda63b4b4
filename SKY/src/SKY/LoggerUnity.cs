/*
 * An ILogger that forwards every message unchanged to Util.UnityLog.
 */
namespace SKY
{

    public class LoggerUnity : ILogger
    {
        public void Log(Util.LogType type, string format, params object[] args)
        {
            Util.UnityLog(type, format, args);
        }
    }
}
