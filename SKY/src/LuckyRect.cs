/*
 * Lays out clones of a prefab around the border of a rectangle and spins a highlight with a fading
 * tail around that ring until it stops on a target cell. Init builds the ring once and fills the
 * item list. Play then tweens movePos with HOTween, and each setter call maps the position to a
 * ring index and restates every item through SetAniIndex. Items report only changed states to
 * itemEventHandler. After the tween completes, DelayOver shrinks the tail step by step and then
 * calls finishHandel, and only then can the next Play start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SKY;
using Holoville.HOTween;

/// <summary>
/// Random luck rect circle animation
/// </summary>
public class LuckyRect : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// One ring cell; caches the last reported state so the owner's handler fires only on real
    /// changes.
    /// </summary>
    class Item
    {
        int _stateLast = -1;
        int _state = -1;
        UnityEngine.GameObject _ui;
        int _index;
        LuckyRect _owner;

        public Item(LuckyRect lu, UnityEngine.GameObject obj, int i)
        {
            _owner = lu;
            _ui = obj;
            _index = i;
            // Both start at -1, so the first RefreshState after SetAniIndex always reports.
            _stateLast = _state = -1;

            if (_owner.itemEventHandler != null)
                _owner.itemEventHandler(_owner, ui, _index, _state);
        }

        public UnityEngine.GameObject ui { get { return _ui; } }
        public int index { get { return _index; } }
        public int state { get { return _state; } set { _state = value; } }
        public void RefreshState()
        {
            // Skips the handler when the state is unchanged since the last report.
            if (_stateLast == _state) return;
            _stateLast = _state;

            if (_owner.itemEventHandler != null)
                _owner.itemEventHandler(_owner, ui, _index, state);
        }
    }

    public UnityEngine.GameObject itemPrefab;
    public int maxCol = 10,
        maxRow = 5;
    public UnityEngine.Vector2 unitSpace = new UnityEngine.Vector2(30, 30);
    public int tail = 2;
    public EaseType moveType = EaseType.EaseOutQuad;
    public float moveSpeed = 10;
    public Action<LuckyRect, UnityEngine.GameObject, int, int> itemEventHandler;
    public Action<LuckyRect, int> finishHandel;
    public int moveRound = 3;

    bool _isPlay = false;
    int _aniIndex = -1;
    float _movePos = 0;

    List<Item> _items = new List<Item>();

    public bool isPlay { get { return _isPlay; } }
    /// <summary>
    /// Border cell count, corners counted once; e.g. 10x5 gives 20 + 6 = 26.
    /// </summary>
    public int maxCount { get { return maxCol * 2 + (maxRow - 2) * 2; } }

    public UnityEngine.GameObject GetIndex(int index)
    {
        return _items[index].ui;
    }

    public float movePos
    {
        get { return _movePos; }
        // Driven by the HOTween tween in Play; the float is truncated and wrapped onto the ring,
        // e.g. 83.7 with 26 items gives 83 % 26 = 5.
        set
        {
            _movePos = value;
            int p = (int)_movePos;
            p %= _items.Count;
            if (_aniIndex != p)
                SetAniIndex(p, tail);
        }
    }

    /// <summary>
    /// State 0 is plain, 1 is the head, and 2..tailNum+1 mark the cells behind it, stepping
    /// backward and wrapping past index 0.
    /// </summary>
    void SetAniIndex(int aniIndex, int tailNum)
    {
        _aniIndex = aniIndex;
        int num = _items.Count;
        //demote
        for (int i = 0; i < num; ++i)
        {
            _items[i].state = 0;
        }

        _items[_aniIndex].state = 1;

        int finalIdx = _aniIndex;
        for (int i = 0; i < tailNum; ++i)
        {
            --finalIdx;
            if (finalIdx < 0) finalIdx = num - 1;
            _items[finalIdx].state = i + 2;
        }


        // Refresh runs after every state is set, so each item reports at most once per call.
        for (int i = 0; i < num; ++i)
        {
            _items[i].RefreshState();
        }
    }


    [UnityEngine.ContextMenu("Init")]
    public void Init()
    {
        // The ring is rebuilt from scratch, so old children and items are discarded first.
        if (itemPrefab == null) return;

        //First:num, second:move dir
        Pair<int, UnityEngine.Vector3>[] settingList = new Pair<int, UnityEngine.Vector3>[4];
        settingList[0] = new Pair<int, UnityEngine.Vector3>(maxCol, new UnityEngine.Vector3(unitSpace.x, 0, 0));
        // Each first value is a cumulative index limit: 10x5 gives 10, 14, 23, 27, so cells 0-9 go
        // right, 10-13 down, 14-22 left and 23-25 up.
        settingList[1] = new Pair<int, UnityEngine.Vector3>(settingList[0].first + maxRow - 1, new UnityEngine.Vector3(0, -unitSpace.y, 0));
        settingList[2] = new Pair<int, UnityEngine.Vector3>(settingList[1].first + maxCol - 1, new UnityEngine.Vector3(-unitSpace.x, 0, 0));
        settingList[3] = new Pair<int, UnityEngine.Vector3>(settingList[2].first + maxRow - 1, new UnityEngine.Vector3(0, unitSpace.y, 0));

        _items.Clear();
        UnityTool.DelChilds(gameObject);
        int p = 0;
        UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;
        int maxItem = maxCount;
        UnityEngine.Transform par = transform;
        for (int i = 0; i < maxItem; ++i)
        {
            if (i >= settingList[p].first)
            {
                ++p;
                if (p >= settingList.Length)
                    p = 0;
            }

            // The step is added before cloning, so cell 0 sits one step right of the origin; with
            // 30x30 spacing, cell 9 is at (300,0) and cell 25 at (30,-30).
            pos += settingList[p].second;
            _items.Add(new Item(this, UnityTool.ClonePrefab(itemPrefab, par, pos), i));
        }

    }

    //test
    [UnityEngine.ContextMenu("Play")]
    void EditorPlay()
    {
        Play();
    }

    public void Play(int toIndex = -1, int startIndex = 0)
    {
        // Calls while a spin or its tail wind-down is running are ignored.
        if (_isPlay) return;
        _isPlay = true;

        // Sets the field directly, so the highlight does not move until the tween first writes
        // movePos.
        _movePos = startIndex;
        if (toIndex < 0) toIndex = Maths.Rand(0, _items.Count);
        // Full rounds plus the target, so the wrapped final position lands on toIndex; e.g. 3
        // rounds of 26 plus 5 gives 83, and 83 % 26 = 5.
        float toPos = moveRound * _items.Count + toIndex;

        TweenParms tp = new TweenParms()
        .Prop("movePos", toPos)
        .SpeedBased()
        .Ease(moveType)
        .OnComplete(() =>
           {
               StartCoroutine(DelayOver(toIndex));
           });
        HOTween.To(this, moveSpeed, tp);
    }

    IEnumerator DelayOver(int toIndex)
    {
        // Runs tail+1 steps 0.05 s apart, e.g. tail 2 gives tails 2, 1, 0, leaving only the head
        // lit before finishing.
        int remainTail = tail;
        while (remainTail >= 0)
        {
            yield return new UnityEngine.WaitForSeconds(0.05f);
            SetAniIndex(_aniIndex, remainTail);
            --remainTail;
        }
        if (finishHandel != null) finishHandel(this, toIndex);
        _isPlay = false;
    }
}
