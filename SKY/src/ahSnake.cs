/*
 * Draws a ribbon trail behind a point that moves on a time-driven sine path around _bindObj.
 * Update calls Spawn and then Render every frame. Spawn, at most once per _segmentInterval seconds
 * while playing, appends a raw node to Nodes, pads SmoothedNodes with placeholders and then
 * overwrites its tail with a curve through the last four raw nodes. While stopped, it drops one
 * raw node per interval so the trail shrinks. Render rebuilds the mesh from SmoothedNodes, using
 * timestamps to set texture coordinates and colours; Play must run before any nodes are spawned,
 * since it creates SmoothedNodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[AddComponentMenu("Northwind Works/snake")]
public class ahSnake : MonoBehaviour
{
    /// <summary>
    /// A trail point: a world position plus a timestamp in milliseconds, used both for pruning and
    /// for the ribbon's texture coordinate.
    /// </summary>
    private class cNodeType
    {
        public Vector3 pos;
        public double dSec;
    }
    public enum eShowType
    {
        Up,
        Left,
        Forward,
    }
    public enum eSnakeType
    {
        Column,
        Sphere,
    }
    public Material _material;
    public GameObject _bindObj;
    /// <summary>
    /// When false, Spawn stops playback once _life seconds have passed since Play.
    /// </summary>
    public bool _isLoop = true;
    public float _life = 5.0f;
   
    /// <summary>
    /// Caps Nodes: removal happens only when the count already exceeds _segmentNum + 1, so with 10
    /// the list peaks at 12 nodes.
    /// </summary>
    public int _segmentNum = 10;
    public float _segmentInterval = 1.0f;
    public float half_width = 0.5f;
    public Vector3 center = Vector3.zero;
    public Vector3 radius = Vector3.one;
    public Vector3 velocityMultiplier = Vector3.one;

    public eSnakeType snakeType;
    public eShowType showType;
    public Gradient color;
    private GameObject _snakeObj;
    private Mesh _snakeMesh;

    /// <summary>
    /// Raw sampled points, oldest first; they are the control points for the smoothed curve.
    /// </summary>
    private List<cNodeType> Nodes = new List<cNodeType>();
    private DateTime _startTime, _lastTime;
    private bool _bPlay = false;

    /// <summary>
    /// Static, so every snake instance shares the same density.
    /// </summary>
    public static float divisionPerMeter = 5.0f;
    /// <summary>
    /// Dense points actually drawn; null until Play first starts playback.
    /// </summary>
    private List<cNodeType> SmoothedNodes;

    [ContextMenu("Play or Stop")]
    public void Play()
    {
        if(_bPlay)
        {
            _bPlay = false;
        }
        else
        {
            _bPlay = true;
            // Starting both clocks together makes the first node wait a full _segmentInterval.
            _lastTime = _startTime = DateTime.Now;
            Nodes = new List<cNodeType>();
            SmoothedNodes = new List<cNodeType>();
        }
    }
    // Use this for initialization
    public void Start () {
        // With this object and its child both at the origin, mesh vertices given in world
        // coordinates line up with the world, apart from any scale on this object.
        this.gameObject.transform.position = Vector3.zero;
        this.gameObject.transform.rotation = Quaternion.identity;

        _snakeObj = new GameObject("Snake");
        _snakeObj.transform.parent = this.transform;
        _snakeObj.transform.position = Vector3.zero;
        _snakeObj.transform.rotation = Quaternion.identity;
        _snakeObj.transform.localScale = Vector3.one;

        MeshFilter snakeMeshFilter = _snakeObj.AddComponent<MeshFilter>();
        _snakeMesh = new Mesh();
        _snakeMesh.name = this.name + "SnakeMesh";
        snakeMeshFilter.mesh = _snakeMesh;

        MeshRenderer snakeMeshRender = _snakeObj.AddComponent<MeshRenderer>();
        snakeMeshRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        snakeMeshRender.receiveShadows = false;
        snakeMeshRender.material = _material;

    }

    // Update is called once per frame
    void Update() {
        Spawn();
        Render();
    }
    private void Spawn()
    {
        DateTime now = DateTime.Now;
        TimeSpan inter = now - _lastTime;
        // Nothing happens between intervals, so the trail advances in discrete steps.
        if (inter.TotalSeconds > _segmentInterval)
        {
            if (_bPlay == true)
            {
                _lastTime = now;
                TimeSpan totalSpan = now - _startTime;
                float iTime = (float)totalSpan.TotalSeconds;
                const float circleSpeed = 1.0f;
                float iTimeCircle = iTime / circleSpeed;

                cNodeType tempNode = new cNodeType();
                tempNode.pos = Vector3.zero;
                // Milliseconds since a fixed epoch; only differences between these values are
                // used.
                tempNode.dSec = (DateTime.Now - new DateTime(2015, 1, 1, 8, 0, 0)).TotalMilliseconds;
                switch (snakeType)
                {
                    case eSnakeType.Column:
                        {
                            // One full turn per second of play time; velocityMultiplier scales the
                            // frequency per axis and radius the amplitude.
                            float radian = 2 * Mathf.PI * iTimeCircle;
                            tempNode.pos.x = Mathf.Sin(radian * velocityMultiplier.x) * radius.x;
                            tempNode.pos.z = Mathf.Cos(radian * velocityMultiplier.z) * radius.z;
                            tempNode.pos.y = Mathf.Sin(radian * velocityMultiplier.y) * radius.y;
                        }
                        break;
                    case eSnakeType.Sphere:
                        {
                            float radian = 2 * Mathf.PI * iTimeCircle;
                            // A second angle, growing at a different rate, moves the point over
                            // the ellipsoid's surface instead of around a single loop.
                            float radian2 = 2.1991148f * iTimeCircle;
                            tempNode.pos.x = Mathf.Sin(radian * velocityMultiplier.x) * Mathf.Sin(radian2 * velocityMultiplier.x) * radius.x;
                            tempNode.pos.z = Mathf.Sin(radian * velocityMultiplier.z) * Mathf.Cos(radian2 * velocityMultiplier.z) * radius.z;
                            tempNode.pos.y = Mathf.Cos(radian2 * velocityMultiplier.y) * radius.y;
                        }
                        break;
                }
                // The path is relative to the bound object's current position, so the trail
                // follows it.
                tempNode.pos += _bindObj.transform.position + center;
                if (Nodes.Count > (_segmentNum + 1))
                {
                    Nodes.RemoveAt(0);
                }
                Nodes.Add(tempNode);

                if (Nodes.Count == 1)
                {
                    SmoothedNodes.Add(tempNode);
                }
                else if (Nodes.Count > 1)
                {
                    // Adds one placeholder per subdivision of the new segment, all pointing at
                    // tempNode, so the smoothed list grows roughly with segment length before the
                    // curve overwrites it.
                    int division = GetSubdivisions(Nodes[Nodes.Count - 2].pos, Nodes[Nodes.Count - 1].pos);
                    for (int k = 0; k < division; k++)
                    {
                        SmoothedNodes.Add(tempNode);
                    }
                }

                // The curve needs four raw points; with fewer, the placeholders stay at the raw
                // position.
                if (Nodes.Count >= 4)
                {
                    cNodeType[] tmplist = new cNodeType[4];
                    tmplist[3] = Nodes[Nodes.Count - 1];
                    tmplist[2] = Nodes[Nodes.Count - 2];
                    tmplist[1] = Nodes[Nodes.Count - 3];
                    tmplist[0] = Nodes[Nodes.Count - 4];

                    List<cNodeType> cur = new List<cNodeType>(NewCatmullRom(tmplist, false));
                    if (cur.Count > 0)
                    {
                        for (int k = 0; k < cur.Count; k++)
                        {
                            // Aligns the curve with the end of SmoothedNodes: with 20 entries and
                            // 7 curve points, k = 0 writes index 13. Indices that fall below zero
                            // are skipped.
                            int siIndex = SmoothedNodes.Count - cur.Count + k;
                            if (siIndex > -1 && siIndex < SmoothedNodes.Count)
                            {
                                SmoothedNodes[siIndex] = cur[k];
                            }
                        }
                    }
                }
                else
                {
                    SmoothedNodes[SmoothedNodes.Count - 1].pos = tempNode.pos;
                }

                // Drops smoothed points older than the oldest raw node, so smoothing never
                // outlives the raw window.
                RemoveOldObject(SmoothedNodes);

                if (_isLoop == false)
                {
                    if ((now - _startTime).TotalSeconds > _life)
                    {
                        _bPlay = false;
                    }
                }
            }
            else
            {
                // While stopped, one raw node is dropped per interval until Nodes is empty, which
                // then clears SmoothedNodes too.
                if (Nodes.Count > 0)
                {
                    _lastTime = now;
                    Nodes.RemoveAt(0);
                    RemoveOldObject(SmoothedNodes);
                }
            }
        }    
    }
    private void Render()
    {
        if (Nodes.Count > 0)
        {
            // Two vertices per smoothed point, one on each side of the centre line.
            Vector3[] newVertices = new Vector3[SmoothedNodes.Count * 2];
            Vector2[] newUV = new Vector2[SmoothedNodes.Count * 2];
            int[] newTriangles = new int[(SmoothedNodes.Count - 1) * 6];
            Color[] newColors = new Color[SmoothedNodes.Count * 2];
            double minSec = Nodes[0].dSec;
            double allSec = Nodes[Nodes.Count - 1].dSec - Nodes[0].dSec;
            
            for (int i = 0; i < SmoothedNodes.Count; i++)
            {
                // The ribbon is widened along a fixed world axis, not along the path's normal.
                Vector3 showVec = Vector3.one;
                switch (showType)
                {
                    case eShowType.Forward:
                        showVec = new Vector3(0, 0, 1);
                        break;
                    case eShowType.Up:
                        showVec = new Vector3(0, 1, 0);
                        break;
                    case eShowType.Left:
                        showVec = new Vector3(1, 0, 0);
                        break;
                }
                newVertices[2 * i] = SmoothedNodes[i].pos - half_width * showVec;
                newVertices[2 * i + 1] = SmoothedNodes[i].pos + half_width * showVec;
                // Newest points get v near 0 and oldest near 1: with minSec 1000 and allSec 2000,
                // a point at 2500 gives 1 - 0.75 = 0.25.
                float v = 1 - (float)((SmoothedNodes[i].dSec - minSec) / allSec);
                newUV[2 * i] = new Vector2(v, 0);
                newUV[2 * i + 1] = new Vector2(v, 1);

                newColors[2 * i] = newColors[2 * i + 1] = color.Evaluate(v);
                if (i > 0)
                {
                    // Each pair of points forms a quad from two triangles: for i = 1 these are (0,
                    // 1, 2) and (3, 2, 1).
                    newTriangles[(i - 1) * 6 + 0] = ((i) * 2 - 2);
                    newTriangles[(i - 1) * 6 + 1] = ((i) * 2 - 1);
                    newTriangles[(i - 1) * 6 + 2] = ((i) * 2);

                    newTriangles[(i - 1) * 6 + 3] = ((i)*2 + 1);
                    newTriangles[(i - 1) * 6 + 4] = ((i)*2);
                    newTriangles[(i - 1) * 6 + 5] = ((i) * 2 - 1);
                }
            }
            // Clearing first stops the old triangle indices from being checked against a shorter
            // vertex array.
            _snakeMesh.Clear();
            _snakeMesh.vertices = newVertices;
            _snakeMesh.colors = newColors;
            _snakeMesh.uv = newUV;
            _snakeMesh.triangles = newTriangles;
        }
    }
    private void RemoveOldObject(List<cNodeType> list)
    {
        // An empty raw list leaves no time threshold, so every smoothed point is removed.
        if (Nodes.Count == 0)
        {
            list.Clear();
            return;
        }
        // Nodes is oldest-first, so its first timestamp is the cutoff.
        double minSec = Nodes[0].dSec;
        List<cNodeType> NeedRemove = new List<cNodeType>();
        foreach(var t in list)
        {
            if(t.dSec < minSec)
            {
                NeedRemove.Add(t);
            }
        }
        foreach(var t in NeedRemove)
        {
            list.Remove(t);
        }
    }
    private static int GetSubdivisions(Vector3 pt0, Vector3 pt1)
    {
        float distance = ((pt0 - pt1).magnitude);
        // Always at least 1: a 0.5 m gap at 5 per metre gives (int)2.5 + 1 = 3.
        return (int)(distance * divisionPerMeter) + 1;
    }
    private static IEnumerable<cNodeType> NewCatmullRom(IList nodes, bool loop)
    {
        if (nodes.Count >= 2)
        {
            // The first node is yielded once; each segment below starts at step 1, so segment
            // starts are not repeated.
            yield return (cNodeType)nodes[0];

            int last = nodes.Count - 1;
            int current = 0;
            while (loop || current < last)
            {
                if (loop && current > last)
                {
                    current = 0;
                }

                // Without loop, the neighbours are clamped at the ends: the first segment reuses
                // its start as previous, and the last reuses its end as next.
                int previous = current == 0 ? (loop ? last : current) : current - 1;
                int start = current;
                int end = current == last ? (loop ? 0 : current) : current + 1;
                int next = end == last ? (loop ? 0 : end) : end + 1;
                // One step more than the subdivisions, so the final step lands on end, passed as
                // step out of stepCount.
                int stepCount = GetSubdivisions(((cNodeType)nodes[start]).pos, ((cNodeType)nodes[end]).pos) + 1;
                for (int step = 1; step <= stepCount; step++)
                {
                    cNodeType tmp =  new cNodeType();
                    tmp.pos = Interpolate.CatmullRom(((cNodeType)nodes[previous]).pos, ((cNodeType)nodes[start]).pos, ((cNodeType)nodes[end]).pos, ((cNodeType)nodes[next]).pos, step, stepCount);
                    // Timestamps are interpolated with the same weights as positions, so smoothed
                    // points get times that Render and RemoveOldObject can compare.
                    tmp.dSec = Interpolate.CatmullRom(((cNodeType)nodes[previous]).dSec, ((cNodeType)nodes[start]).dSec, ((cNodeType)nodes[end]).dSec, ((cNodeType)nodes[next]).dSec, step, stepCount);    
                    yield return tmp;
                }
                current++;
            }
        }
    }
}
