/*
 * A polyline over any point type T, walked by distance. Points are added first; Ready then builds
 * each point's running length with _distanceHandle, and Lerp finds the segment for a length and
 * blends its ends with _lerpHandle. Ready must run again after any Add, because Lerp reads
 * _lengths by point index.
 */
using System;
using System.Collections.Generic;

namespace SKY
{
    // 折线路径: Add 各点, Ready 后按走过的长度取点
    public class PathMove<T>
    {
        protected Func<T, T, float, T> _lerpHandle;
        protected Func<T, T, float> _distanceHandle;
        List<T> _points = new List<T>();
        // 每个点离起点的长度
        List<float> _lengths = new List<float>();

        public float total { get { return _lengths.Count > 0 ? _lengths[_lengths.Count - 1] : 0; } }

        public void Add(T point)
        {
            _points.Add(point);
        }

        public void Ready()
        {
            _lengths.Clear();
            for (int i = 0; i < _points.Count; i++)
            {
                _lengths.Add(i == 0 ? 0 : _lengths[i - 1] + _distanceHandle(_points[i - 1], _points[i]));
            }
        }

        // 超出两端时取端点
        public T Lerp(float length)
        {
            int i = 1;
            while (i < _points.Count - 1 && length > _lengths[i]) i++;
            // Reached only with a single point (i = 1, Count = 1), which is then returned.
            if (i >= _points.Count) return _points[0];
            float seg = _lengths[i] - _lengths[i - 1];
            // A zero-length segment (repeated point) takes its end point rather than dividing by
            // zero.
            float t = seg > 0 ? (length - _lengths[i - 1]) / seg : 1;
            return _lerpHandle(_points[i - 1], _points[i], t < 0 ? 0 : t > 1 ? 1 : t);
        }
    }
}
