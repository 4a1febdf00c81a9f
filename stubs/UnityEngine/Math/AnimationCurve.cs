// Stand-in for UnityEngine.AnimationCurve: keys joined by Hermite segments,
// held flat at the first and last key outside their range.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationCurve
    {
        readonly List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            if (keys == null) return;
            foreach (Keyframe k in keys) AddKey(k);
        }

        // Index of the new key, or -1 when a key already sits at that time.
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < m_Keys.Count && m_Keys[i].time < key.time) i++;
            if (i < m_Keys.Count && m_Keys[i].time == key.time) return -1;
            m_Keys.Insert(i, key);
            return i;
        }

        // Adds a key whose tangents follow its neighbours: the mean of the slopes to the keys on
        // either side, or the slope to the one neighbour at an end (flat when it is alone).
        public int AddKey(float time, float value)
        {
            int i = AddKey(new Keyframe(time, value));
            if (i < 0) return i;
            float slope = 0f;
            bool hasPrev = i > 0;
            bool hasNext = i < m_Keys.Count - 1;
            float prevSlope = hasPrev ? Slope(m_Keys[i - 1], m_Keys[i]) : 0f;
            float nextSlope = hasNext ? Slope(m_Keys[i], m_Keys[i + 1]) : 0f;
            if (hasPrev && hasNext) slope = (prevSlope + nextSlope) * 0.5f;
            else if (hasPrev) slope = prevSlope;
            else if (hasNext) slope = nextSlope;
            Keyframe k = m_Keys[i];
            k.inTangent = slope;
            k.outTangent = slope;
            m_Keys[i] = k;
            return i;
        }

        static float Slope(Keyframe a, Keyframe b)
        {
            float dt = b.time - a.time;
            return dt == 0f ? 0f : (b.value - a.value) / dt;
        }

        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe k0 = m_Keys[i - 1];
            Keyframe k1 = m_Keys[i];
            float dt = k1.time - k0.time;
            float s = (time - k0.time) / dt;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float s2 = s * s;
            float s3 = s2 * s;
            float m0 = k0.outTangent * dt;
            float m1 = k1.inTangent * dt;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * m0
                + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * m1;
        }
    }
}
