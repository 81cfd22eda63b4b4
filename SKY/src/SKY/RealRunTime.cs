/*
 * A clock that reads RealTime.time; TIME is one shared instance.
 */
namespace SKY
{
    // 真实时间, 不受 Time.timeScale 影响
    public class RealRunTime : RunTime
    {
        public static RunTime TIME = new RealRunTime();

        public override float time { get { return RealTime.time; } }
    }
}
