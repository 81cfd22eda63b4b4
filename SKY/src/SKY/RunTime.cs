/*
 * An abstract clock: subclasses give time and may advance it in Update.
 */
namespace SKY
{
    // 一个时钟: 游戏时间、真实时间...
    public abstract class RunTime
    {
        public abstract float time { get; }

        // 每帧由应用调用一次
        public virtual void Update()
        {
        }
    }
}
