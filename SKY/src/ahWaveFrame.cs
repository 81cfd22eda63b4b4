/*
 * Draws an animated ribbon around the rectangle of the object's BoxCollider, in the collider's X-Y
 * plane. Each frame Update reads the box, recomputes the corner rounding, then walks an angle from
 * 0 (pointing along +Y) to 2π in steps sized from the edge lengths. Each step yields a point on
 * the outline plus an outward offset from the _wave curve, phased by angle and play time so the
 * wave travels round the frame. Render turns these points into a closed strip mesh on the child
 * object that Start creates.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 弦波光环
/// </summary>
[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("Maple Ridge/wave frame")]
public class ahWaveFrame : MonoBehaviour
{
    /// <summary>
    /// One ring sample: base_pos lies on the rectangle outline, and offset is the wave displacement
    /// that gives the strip's outer edge.
    /// </summary>
    private class cNodeType
    {
        public Vector3 base_pos;
        public Vector3 offset;
    }
    /// <summary>
    /// Section boundaries measured from +Y: the unit-square corners at π/4, 3π/4, 5π/4 and 7π/4,
    /// then 2π to close the top edge. Sections 0 and 4 are the two halves of the top edge, 1 is the
    /// +X side, 2 the bottom and 3 the -X side.
    /// </summary>
    private static float[] _angleNode = { 0.25f * Mathf.PI, 0.75f * Mathf.PI, 1.25f * Mathf.PI, 1.75f * Mathf.PI, 2.0f * Mathf.PI };
    /// <summary>
    /// Segments per metre of edge, rounded to the nearest whole number. 0.2 gives one segment per 5
    /// m, and a 3 m side gets (int)(0.6 + 0.5) = 1.
    /// </summary>
    public static float divisionPerMeter = 0.2f;                //分割密度 pre meter
    public Material _material;                                  //显示材质
    public Gradient _color;                                     //颜色轮换
    public bool _isLoop = true;                                 //是否重头播放
    public int _durationMS = 10000;                             //循环时间
    public float _amplitude = 0.5f;                             //振幅

    public float _border = 0.0f;                                //圆角半径，根据不同尺寸以米为单位设置，可以保证整体比例基本正确
    public float _UV_velocity = 0.0f;                           //UV滑动速度(UV/S)
    public int _renderQueue = 3050;                             //渲染队列
    public AnimationCurve _wave = new AnimationCurve();         //弦波曲线

    private bool _bPlay = true;                                 //是否处于播放状态

    private BoxCollider _box;                                   //取出碰撞包围盒
    /// <summary>
    /// Half the collider size, used by _GetBasePosition to scale the unit-square outline (±1) to
    /// the box.
    /// </summary>
    private Vector3 _size;                                      //取出显示尺寸的一半值

    private GameObject _frameObj = null;                        //渲染对象
    private Mesh _frameMesh = null;                             //渲染网格
    /// <summary>
    /// Tick count at which the current cycle began. Update moves it forward by whole durations
    /// while looping.
    /// </summary>
    private int _startTickCount;                                //起始时间

    /// <summary>
    /// Per-corner rounding: angles is the angular span taken over by the rounded stretch, values
    /// are the outline lengths at its two ends, and ang_len is the span's width.
    /// </summary>
    struct sRoundAngleNodeInfo
    {
        public Vector2 angles;                                  //角度范围
        public Vector2 values;                                  //PI弧度单位长度
        public float ang_len;
    };
    private sRoundAngleNodeInfo[] _roundAngleNode = new sRoundAngleNodeInfo[4];         //圆角信息

    [ContextMenu("Play or Stop")]
    void Play()
    {
        // Stopping only clears the flag, and Update then hides the child. Starting again resets
        // the clock, so the wave and colour restart from time zero.
        if (_bPlay)
        {
            _bPlay = false;
        }
        else
        {
            _bPlay = true;
            _startTickCount = GetTickCount();
        }
    }

    void Start()
    {
        // Update calls Start every frame, so this null check means the child and mesh are built
        // only once.
        if (_frameObj == null)
        {
            _frameObj = new GameObject("ahWaveFrame");
            // With an identity local transform on the child, the mesh vertices, which are built in
            // the collider's local space, follow this object's transform.
            _frameObj.transform.parent = transform;
            _frameObj.transform.localPosition = Vector3.zero;
            _frameObj.transform.localRotation = Quaternion.identity;
            _frameObj.transform.localScale = Vector3.one;
            _frameObj.layer = gameObject.layer;

            MeshFilter meshFilter = _frameObj.AddComponent<MeshFilter>();
            _frameMesh = new Mesh();
            _frameMesh.name = gameObject.name + "FrameMesh";
            meshFilter.mesh = _frameMesh;

            MeshRenderer meshRenderer = _frameObj.AddComponent<MeshRenderer>();
            meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            meshRenderer.receiveShadows = false;
            meshRenderer.material = _material;
            SetRenderQueue setRenderQueue = _frameObj.AddComponent<SetRenderQueue>();
            setRenderQueue.renderQueue = _renderQueue;
            // the wave starts from time zero, as Play does
            _startTickCount = GetTickCount();
        }
    }

    void OnDestroy()
    {
        // the mesh made in Start is no asset, so it goes with the frame
        if (_frameMesh != null) Destroy(_frameMesh);
    }

    void Update()
    {
        if (_bPlay)
        {
            _frameObj.gameObject.SetActive(true);
        }
        else
        {
            _frameObj.gameObject.SetActive(false);
            return;
        }

        Start();

        // The box is re-read every frame, so resizing or moving the collider reshapes the frame at
        // once.
        _box = gameObject.GetComponent<BoxCollider>();
        _size = _box.size;
        _size /= 2;
        UpdateRoundAngleNode();

        //计算纹理偏移
        int nNowTickCount = GetTickCount() - _startTickCount;
        // A non-looping frame stops once its duration has passed. While looping, whole durations
        // are removed: with _durationMS 10000 and 23500 ms elapsed, the start moves forward 20000
        // and progress becomes 3500, so time is 0.35.
        if (!_isLoop && nNowTickCount > _durationMS)
        {
            _bPlay = false;
        }
        else
        {
            while (nNowTickCount > _durationMS)
            {
                _startTickCount += _durationMS;
                nNowTickCount -= _durationMS;
            }
        }

        List<cNodeType> Nodes = new List<cNodeType>();
        // alpha carries over from one section to the next, so a section's first sample may lie
        // slightly past its boundary.
        float alpha = 0.0f;                     //角度进度
        float fullCircle = 2.0f * Mathf.PI;     //整圈弧度
        float time = (float)nNowTickCount / (float)_durationMS;      //播放进度
        for (int nNode = 0; nNode < _angleNode.Length; ++nNode)
        {
            int nDiv = 0;
            float step = 0.0f;
            // The first and last sections each cover only half the top edge (π/4), so they get
            // half the top edge's segment count. With a 10 m width: (int)(0.5 × 2) = 1 segment,
            // step π/4. A short side still gets one segment.
            if (nNode == 0 || nNode == _angleNode.Length - 1)
            {
                nDiv = Mathf.Max(1, (int)(0.5f * _GetDivisionNum(0)));
                step = 0.25f * Mathf.PI / nDiv;
            }
            else
            {
                nDiv = Mathf.Max(1, _GetDivisionNum(nNode));
                step = 0.5f * Mathf.PI / nDiv;
            }
            // Samples stop before each boundary. On a 4 m tall side, nDiv is (int)(0.8 + 0.5) = 1,
            // so the side from π/4 to 3π/4 is covered by one step of π/2.
            while (alpha < _angleNode[nNode])
            {
                //角度进度对应的向量
                Vector3 dir = _GetDir(alpha);
                //计算波形进度, t的计算公式
                float t = time + (alpha / fullCircle);
                while (t > 1.0f)
                {
                    t -= 1.0f;
                }

                cNodeType data = new cNodeType();
                //计算基础位置
                data.base_pos = _GetBasePosition(alpha, dir);
                data.offset = _GetOffset(t, dir);
                Nodes.Add(data);
                alpha += step;
            }
        }
        // Appending the first sample again closes the ring, so the last quad joins back to the
        // start.
        Nodes.Add(Nodes[0]);
        Render(Nodes);
    }

    private void Render(List<cNodeType> Nodes)
    {
        if (Nodes.Count > 0)
        {
            // Each sample becomes two vertices: the outline point (v = 0) and the point pushed out
            // by the offset (v = 1). Each consecutive pair of samples forms a quad of two
            // triangles, so n samples give 2n vertices and 6(n − 1) indices.
            Vector3[] vertices = new Vector3[Nodes.Count * 2];
            Vector2[] uv = new Vector2[Nodes.Count * 2];
            int[] triangles = new int[(Nodes.Count - 1) * 2 * 3];
            Color[] color = new Color[Nodes.Count * 2];

            //取得颜色
            int curTickCount = GetTickCount() - _startTickCount;
            // One colour for the whole mesh, sampled from the gradient at play progress.
            Color clr = _color.Evaluate((float)curTickCount / (float)_durationMS);

            //UV 基础偏移
            float uv_offset = GetTickCount() * 0.001f * _UV_velocity;

            // U runs from 0 to 1 along the ring, plus a scroll taken from the raw tick count. At
            // _UV_velocity 0.5, each second adds 0.5 to every U.
            for (int i = 0; i < Nodes.Count; ++i)
            {
                float u = ((float)i / (float)(Nodes.Count - 1)) + uv_offset;
                vertices[i * 2 + 0] = Nodes[i].base_pos;
                vertices[i * 2 + 1] = Nodes[i].base_pos + Nodes[i].offset;
                uv[i * 2 + 0] = new Vector2(u, 0.0f);
                uv[i * 2 + 1] = new Vector2(u, 1.0f);
                color[i * 2 + 0] = color[i * 2 + 1] = clr;
                if (i > 0)
                {
                    triangles[(i - 1) * 6 + 0] = i * 2 - 2;
                    triangles[(i - 1) * 6 + 1] = i * 2 - 1;
                    triangles[(i - 1) * 6 + 2] = i * 2;
                    triangles[(i - 1) * 6 + 3] = i * 2 + 1;
                    triangles[(i - 1) * 6 + 4] = i * 2;
                    triangles[(i - 1) * 6 + 5] = i * 2 - 1;
                }
            }
            // Clearing first drops the old triangles, which could index past a shorter new vertex
            // array when the sample count changes.
            _frameMesh.Clear();
            _frameMesh.vertices = vertices;
            _frameMesh.colors = color;
            _frameMesh.uv = uv;
            _frameMesh.triangles = triangles;
        }
    }
    /// <summary>
    /// 取得从时间起点到现在的毫秒数
    /// </summary>
    /// <returns></returns>
    private int GetTickCount()
    {
        // Environment.TickCount is an int count of milliseconds since system start. Elapsed values
        // are formed by subtracting _startTickCount from it.
        return System.Environment.TickCount;
    }
    /// <summary>
    /// 取得当前细分数
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private int _GetDivisionNum(int index)
    {
        // Sections 0 and 2 run along the box's X size (top and bottom), and 1 and 3 along its Y
        // size. Any other index gives 0, and Update raises every count to at least one segment.
        switch (index)
        {
            case 0:
            case 2:
                return (int)(divisionPerMeter * _box.size.x + 0.5f);
            case 1:
            case 3:
                return (int)(divisionPerMeter * _box.size.y + 0.5f);
        }
        return 0;
    }
    /// <summary>
    /// 返回不小于alpha的节点的索引
    /// </summary>
    /// <param name="alpha"></param>
    /// <returns></returns>
    private int _GetIndex(float alpha)
    {
        // The angle is first wrapped into [0, 2π]. Alpha 3π/4 + 0.1 returns 2, and exactly π/4
        // returns 0 because the test is >=.
        int nodeIndex = 0;
        float ang = alpha;
        float doublePI = 2 * Mathf.PI;
        while (ang < 0.0f)
        {
            ang += doublePI;
        }
        while (ang > doublePI)
        {
            ang -= doublePI;
        }
        while (nodeIndex < _angleNode.Length)
        {
            if (_angleNode[nodeIndex] >= ang)
            {
                break;
            }
            ++nodeIndex;
        }
        return nodeIndex;
    }
    /// <summary>
    /// 取得方向
    /// </summary>
    /// <param name="alpha"></param>
    /// <returns></returns>
    private Vector3 _GetDir(float alpha)
    {
        // 0 points along +Y and π/2 along +X, matching the section layout of _angleNode.
        return new Vector3(Mathf.Sin(alpha), Mathf.Cos(alpha), 0);
    }
    /// <summary>
    /// 取得基面位置
    /// </summary>
    /// <param name="alpha"></param>
    /// <param name="dir"></param>
    /// <returns></returns>
    private Vector3 _GetBasePosition(float alpha, Vector3 dir)
    {
        Vector3 basePos;
        // The unit direction is stretched out to the unit-square outline, then scaled by the half
        // size and moved to the box centre. At alpha 0 on a 4 × 2 box centred at the origin, the
        // length is 1 and the point is (0, 1, 0).
        int nodeIndex = _GetIndex(alpha);
        basePos = dir * _GetDirLength(nodeIndex, alpha);
        basePos.x *= _size.x;    //按尺寸缩放
        basePos.y *= _size.y;
        basePos += _box.center;  //移动中心
        return basePos;
    }
    /// <summary>
    /// 取得偏移位置
    /// </summary>
    /// <param name="t"></param>
    /// <param name="dir"></param>
    /// <returns></returns>
    private Vector3 _GetOffset(float t, Vector3 dir)
    {
        // The wave pushes along the radial direction rather than the edge normal, scaled by
        // _amplitude. A curve value of 1 with amplitude 0.5 moves the outer edge 0.5 along dir.
        return _wave.Evaluate(t) * _amplitude * dir;
    }

    /// <summary>
    /// 圆角波形位置更新
    /// </summary>
    private void UpdateRoundAngleNode()
    {
        // _border is converted to a fraction of the half width or half height, and each corner
        // angle kπ/4 is widened by that fraction of π/4. On a 4 m wide, 2 m tall box with _border
        // 0.5, corner 0 spans π/4·0.75 to π/4·1.5.
        float hw = _box.size.x * 0.5f;
        float hh = _box.size.y * 0.5f;

        float _lb = _border / hw;
        float _rb = _border / hw;
        float _tb = _border / hh;
        float _db = _border / hh;

        float deltaAlpha = 0.25f * Mathf.PI;
        _roundAngleNode[0].angles.x = deltaAlpha * (1.0f - _rb);
        _roundAngleNode[0].angles.y = deltaAlpha * (1.0f + _db);
        _roundAngleNode[1].angles.x = deltaAlpha * (3.0f - _tb);
        _roundAngleNode[1].angles.y = deltaAlpha * (3.0f + _rb);
        _roundAngleNode[2].angles.x = deltaAlpha * (5.0f - _lb);
        _roundAngleNode[2].angles.y = deltaAlpha * (5.0f + _tb);
        _roundAngleNode[3].angles.x = deltaAlpha * (7.0f - _db);
        _roundAngleNode[3].angles.y = deltaAlpha * (7.0f + _lb);

        for (int i = 0; i < 4; ++i)
        {
            // values holds the straight-edge lengths at both ends of the span. The start uses the
            // edge before the corner (index i) and the end uses the edge after it (i + 1), so the
            // blend meets both edges.
            _roundAngleNode[i].values.x = _GetBaseLength(i, _roundAngleNode[i].angles.x);
            _roundAngleNode[i].values.y = _GetBaseLength(i + 1, _roundAngleNode[i].angles.y);
            _roundAngleNode[i].ang_len = _roundAngleNode[i].angles.y - _roundAngleNode[i].angles.x;
        }
    }
    /// <summary>
    /// 计算圆角范围的基础角度
    /// </summary>
    /// <param name="index"></param>
    /// <param name="alpha"></param>
    /// <returns></returns>
    private float _GetRoundAngleBase(int index, float alpha)
    {
        for (int ni = 0; ni < 4; ++ni)
        {
            if (alpha < _roundAngleNode[ni].angles.x)
            {
                return alpha;
            }
            else if (alpha < _roundAngleNode[ni].angles.y)
            {
                if (ni + 1 == index)
                {
                    return _roundAngleNode[ni].angles.y;
                }
                else
                {
                    return _roundAngleNode[ni].angles.x;
                }
            }
        }
        return alpha;
    }
    /// <summary>
    /// 计算基础方向长度
    /// </summary>
    /// <param name="index"></param>
    /// <param name="alpha"></param>
    /// <returns></returns>
    private float _GetBaseLength(int index, float alpha)
    {
        // Sides (1 and 3) reach the lines x = ±1 at length 1/|sin|, while top and bottom reach y =
        // ±1 at 1/|cos|. At the corner π/4 both give √2.
        if (index == 1 || index == 3)
        {
            return 1.0f / Mathf.Abs(Mathf.Sin(alpha));
        }
        return 1.0f / Mathf.Abs(Mathf.Cos(alpha));
    }
    /// <summary>
    /// 计算方向长度
    /// </summary>
    /// <param name="index"></param>
    /// <param name="alpha"></param>
    /// <returns></returns>
    private float _GetDirLength(int index, float alpha)
    {
        // Corners are tested in angle order. An angle before the next corner's span lies on a
        // straight edge, and one inside the span gets a length interpolated linearly between the
        // span's end values. With _border 0 every span is empty, so the inside branch and its
        // division by ang_len are never reached.
        for (int ni = 0; ni < 4; ++ni)
        {
            if (alpha < _roundAngleNode[ni].angles.x)
            {
                return _GetBaseLength(index, alpha);
            }
            else if (alpha < _roundAngleNode[ni].angles.y)
            {
                float t = (alpha - _roundAngleNode[ni].angles.x) / _roundAngleNode[ni].ang_len;
                return Mathf.Lerp(_roundAngleNode[ni].values.x, _roundAngleNode[ni].values.y, t);
            }
        }
        return _GetBaseLength(index, alpha);
    }
}
