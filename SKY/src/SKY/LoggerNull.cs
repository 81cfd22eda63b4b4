/*
 * An ILogger that discards every message it receives.
 */
namespace SKY
{
    public class LoggerNull : ILogger
    {
        public void Log(Util.LogType type, string format, params object[] args)
        { }
    }
}
