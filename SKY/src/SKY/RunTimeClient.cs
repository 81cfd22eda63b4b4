namespace SKY
{
    // 由每帧的 Update 推进的时钟, 子类在 UpdateTime 里算 _time 和 _deltaTime
    public abstract class RunTimeClient : SKY.RunTime
    {
        protected float _time;
        protected float _deltaTime;

        public override float time { get { return _time; } }

        public override void Update()
        {
            UpdateTime();
        }

        protected abstract void UpdateTime();
    }
}
