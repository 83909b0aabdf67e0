// Stand-in for Unity's Keyframe, AnimationCurve and Gradient types, written for this project: the maths as Unity defines it, no engine behind it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        /// <summary>
        /// Keyframes here carry no tangent weights, so every segment is unweighted Hermite, unlike
        /// Unity's weighted tangent mode.
        /// </summary>
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    public class AnimationCurve
    {
        List<Keyframe> m_Keys = new List<Keyframe>();
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public Keyframe[] keys
        {
            get => m_Keys.ToArray();
            set => m_Keys = value == null ? new List<Keyframe>() : value.OrderBy(k => k.time).ToList();
        }
        public int length => m_Keys.Count;
        /// <summary>
        /// Outside its keys this curve always holds the first or last key's value, as Unity does by
        /// default; the stub has no preWrapMode or postWrapMode to loop or ping-pong.
        /// </summary>
        public float Evaluate(float time)
        {
            int n = m_Keys.Count, i = 0;
            if (n == 0) return 0f;
            if (n == 1 || time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
            while (i < n - 2 && time >= m_Keys[i + 1].time) i++;
            Keyframe k0 = m_Keys[i], k1 = m_Keys[i + 1];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            float m0 = k0.outTangent, m1 = k1.inTangent;
            // Infinite tangents make a stepped (constant) segment, as in Unity.
            if (float.IsInfinity(m0) || float.IsInfinity(m1)) return k0.value;
            // Cubic Hermite basis on s in [0, 1]; the tangents are per unit of time, hence * dt.
            float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f, h10 = s3 - 2f * s2 + s, h01 = -2f * s3 + 3f * s2, h11 = s3 - s2;
            return h00 * k0.value + h10 * dt * m0 + h01 * k1.value + h11 * dt * m1;
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        public GradientColorKey[] colorKeys { get => (GradientColorKey[])m_ColorKeys.Clone(); set => m_ColorKeys = Sorted(value, k => k.time); }
        public GradientAlphaKey[] alphaKeys { get => (GradientAlphaKey[])m_AlphaKeys.Clone(); set => m_AlphaKeys = Sorted(value, k => k.time); }
        static T[] Sorted<T>(T[] keys, Func<T, float> time)
        {
            var copy = keys == null ? new T[0] : (T[])keys.Clone();
            Array.Sort(copy, (p, q) => time(p).CompareTo(time(q)));
            return copy;
        }
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
        /// <summary>
        /// This stub always blends linearly between keys; Unity's Gradient also has a mode property
        /// whose Fixed setting holds each key's colour without blending.
        /// </summary>
        public Color Evaluate(float time)
        {
            Color c = Blend(m_ColorKeys.Length, i => m_ColorKeys[i].time, i => m_ColorKeys[i].color, time);
            Color a = Blend(m_AlphaKeys.Length, i => m_AlphaKeys[i].time, i => new Color(0f, 0f, 0f, m_AlphaKeys[i].alpha), time);
            return new Color(c.r, c.g, c.b, a.a);
        }

        // Linear blend between the neighbouring keys, clamped outside them; white with no keys.
        static Color Blend(int n, Func<int, float> timeAt, Func<int, Color> valueAt, float time)
        {
            if (n == 0) return Color.white;
            if (time <= timeAt(0)) return valueAt(0);
            if (time >= timeAt(n - 1)) return valueAt(n - 1);
            int i = 0;
            while (i < n - 2 && time >= timeAt(i + 1)) i++;
            float dt = timeAt(i + 1) - timeAt(i);
            return dt > 0f ? Color.LerpUnclamped(valueAt(i), valueAt(i + 1), (time - timeAt(i)) / dt) : valueAt(i + 1);
        }
    }
}
