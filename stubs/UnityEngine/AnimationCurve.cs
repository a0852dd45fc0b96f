// Stand-in for Unity's AnimationCurve, Keyframe and WrapMode: Hermite curves evaluated in code.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public int tangentMode;

        public Keyframe(float time, float value) : this(time, value, 0, 0)
        {
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1
    }

    public class AnimationCurve
    {
        private Keyframe[] Keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get => (Keyframe[])Keys.Clone();
            set => Keys = value.OrderBy(k => k.time).ToArray();
        }

        public int length => Keys.Length;
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }

        public float Evaluate(float time)
        {
            // A curve with no keys throws here, where Unity's Evaluate returns 0.
            float start = Keys[0].time, span = Keys[Keys.Length - 1].time - start;
            WrapMode mode = time < start ? preWrapMode : postWrapMode;
            float offset = time - start;
            if (mode == WrapMode.Loop)
            {
                time = start + offset - span * (float)Math.Floor(offset / span);
            }
            else if (mode == WrapMode.PingPong)
            {
                offset -= 2 * span * (float)Math.Floor(offset / (2 * span));
                time = start + (offset > span ? 2 * span - offset : offset);
            }
            for (int i = 0; i < Keys.Length - 1; i++)
            {
                Keyframe a = Keys[i], b = Keys[i + 1];
                if (time < b.time && time >= a.time)
                {
                    float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
                    return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
                        + (3 * s2 - 2 * s3) * b.value + (s3 - s2) * dt * b.inTangent;
                }
            }
            return time < start ? Keys[0].value : Keys[Keys.Length - 1].value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, slope, slope), new Keyframe(timeEnd, valueEnd, slope, slope));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }
}
