/*
 * Moves a creature along a path taken from its HOPath component, switching between a moving state
 * and a resting state. Each state lasts a random time from its range and plays a random pose from
 * its list. Update advances the distance only while moving and counts down _timeNext in both
 * states, switching state when it runs out. A click plays a random down pose with its sound, then
 * either returns the creature to rest when the clip ends or destroys it after downTime. OnEnable
 * rebuilds the path and restarts movement.
 */
using UnityEngine;

namespace SKY
{
    /// <summary>
    /// 沿路线移动的动物
    /// </summary>
    public class MoveAnimal : MonoBehaviour
    {
        public enum LookAt
        {
            None,           //不转向
            LookTarget,     //对准目标
            LookY,          //对应路线角度
        }
        public enum DownOver
        {
            None,           //无动作
            Destroy,        //销毁
        }
        [System.Serializable]
        public struct DownPose
        {
            public string       pose;       //动作名
            public AudioClip   sound;      //声效
        }

        public bool             isPingPong = true;      //路径移动是否循环通过
        public string[]         sleepPose;              //睡眠状态时可用的动作名
        public Vector2          sleepTime = new Vector2(1.0f, 3.0f);    //睡眠状态时间
        public string[]         movePose;               //移动状态时可用的动作名
        public Vector2          moveTime = new Vector2(3.0f, 5.0f);     //移动状态时间
        public float            moveSpeed = 2.0f;       //移动速度
        public bool             isRandomPos = true;     //开局是否随机位置
        public LookAt           lookAtType = LookAt.LookY;  //方向选择
        public float            downTime;               //被点击后，发起新一轮的时间
        public DownOver         downOver = DownOver.Destroy;    //被点击后， 是不做什么，还是销毁
        public DownPose[]       downPose;               //被点击时的状态

        /// <summary>
        /// Initialised here but rebuilt in OnEnable, so the path is read again each time the
        /// component is enabled.
        /// </summary>
        private PathMove3D _points = new PathMove3D();  //行进的路线
        private Transform _trans;                       //自身引用
        private float _timeNext;                        //下一次切换时间
        /// <summary>
        /// Distance travelled, which is never reduced. Update folds it into the path length each
        /// frame.
        /// </summary>
        private float _moveLength;                      //移动进度
        private bool _isMove;                           //是否是移动状态
        private bool _isAllowDown = true;               //是否允许点击

        void OnEnable()
        {
            _trans = transform;

            //取出路线, 重新启用时重新取
            _points = new PathMove3D();
            // An HOPath component must be present on the same object. Its points are copied in
            // order, and Ready runs before total or Lerp are used.
            Holoville.HOTween.Path.HOPath path = GetComponent<Holoville.HOTween.Path.HOPath>();
            Vector3[] points = path.GetPoints();
            for (int i = 0; i < points.Length; ++i)
            {
                _points.Add(points[i]);
            }
            _points.Ready();

            if (isRandomPos)
            {
                // The start distance is drawn between 0 and the path's total length, which places
                // the creature anywhere on the route.
                _moveLength = Maths.Rand(0f, _points.total);
            }
            else
            {
                _moveLength = 0;
            }
            Move();
        }

        void OnMouseDown()
        {
            // Clicks are ignored while an earlier click still blocks them, or when no down poses
            // are set.
            if (!_isAllowDown || downPose.Length == 0)
            {
                return;
            }
            DownPose pose = downPose[Maths.Rand(0, downPose.Length)];
            PlayPose(pose.pose, false);     //播放动作
            if (pose.sound)
            {
                Sound.I().PlaySound(pose.sound);    //播放声音
            }

            switch (downOver)
            {
                case DownOver.None:
                    {   //动作做完后还原
                        // The clip length comes from the Animation component, so the pose name
                        // must exist there.
                        float animTime = GetComponent<Animation>().GetClip(pose.pose).length;
                        // Until the delayed call runs, _timeNext holds the clip length plus
                        // downTime, so Update does not switch state while the pose plays. The call
                        // then re-enables clicks and enters Sleep, which sets a fresh rest time.
                        _timeNext = animTime + downTime;
                        _isMove = false;
                        _isAllowDown = false;
                        DelayAction.Exec(animTime, () =>
                        {
                            _isAllowDown = true;
                            Sleep();
                        }, null, null);
                    }
                    break;
                case DownOver.Destroy:
                    {   //销毁
                        // MaxValue stops Update's countdown from ever switching state again, and
                        // clearing _isMove holds the creature where it was clicked until it is
                        // destroyed after downTime.
                        _timeNext = float.MaxValue;
                        _isMove = false;
                        _isAllowDown = false;
                        Destroy(gameObject, downTime);
                    }
                    break;
            }
        }

        void Update()
        {
            if (_isMove)
            {
                _moveLength += Time.deltaTime * moveSpeed;
                float length;
                if (isPingPong)
                {
                    // PingPong runs the route forward then backward, while Repeat starts over from
                    // the beginning. With a total of 10, a distance of 13 gives 7 or 3.
                    length = Mathf.PingPong(_moveLength, _points.total);
                }
                else
                {
                    length = Mathf.Repeat(_moveLength, _points.total);
                }
                Vector3 pos = _points.Lerp(length);

                // Turning happens before the position is set, so the creature faces the point it
                // is about to reach, which is its direction of travel.
                switch (lookAtType)
                {
                    case LookAt.LookTarget:
                        _trans.LookAt(pos);  //方向对准目标
                        break;
                    case LookAt.LookY:
                        _trans.LookAt(pos);  //方向对准目标
                        Vector3 angle = _trans.eulerAngles;   //但是只保留Y轴。X,Z清零恢复原始。
                        angle.x = angle.z = 0.0f;
                        _trans.eulerAngles = angle;
                        break;
                }

                _trans.position = pos;
            }

            // The countdown runs in both states. When it reaches zero the state flips and a new
            // duration is drawn.
            _timeNext -= Time.deltaTime;
            if (_timeNext <= 0)
            {
                if (_isMove)
                {
                    Sleep();
                }
                else
                {
                    Move();
                }
            }
        }

        /// <summary>
        /// 移动状态
        /// </summary>
        void Move()
        {
            _isMove = true;
            // Draws a move duration between moveTime.x and moveTime.y. An empty pose list leaves
            // the current animation playing.
            _timeNext = Maths.Rand(moveTime.x, moveTime.y);
            if (movePose.Length > 0)
            {
                PlayPose(movePose[Maths.Rand(0, movePose.Length)], true);
            }
        }

        /// <summary>
        /// 睡眠状态
        /// </summary>
        void Sleep()
        {
            _isMove = false;
            _timeNext = Maths.Rand(sleepTime.x, sleepTime.y);
            if (sleepPose.Length > 0)
            {
                PlayPose(sleepPose[Maths.Rand(0, sleepPose.Length)], true);
            }
        }

        /// <summary>
        /// Does nothing without an Animation component or a clip of that name. Otherwise it sets
        /// looping or play-once and cross-fades over 0.1 s.
        /// </summary>
        void PlayPose(string name, bool isLoop = true)
        {
            Animation anim = GetComponent<Animation>();
            if (anim != null)
            {
                AnimationState animState = anim[name];
                if (animState)
                {
                    animState.wrapMode = isLoop ? WrapMode.Loop : WrapMode.Once;
                    anim.CrossFade(name, 0.1f);
                }
            }
        }
    }
}
