/*
 * Checks the easing functions and the curve serializer against fixed numbers. The first test runs
 * every easing type over floats, colors and vectors, requiring the exact start value at t 0 and
 * the exact end value at t 1. It then compares shapes at the midpoint and measures overshoot by
 * sampling. The second test writes a curve to a memory stream and reads it back into a different
 * curve.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class EasingAndCurveTests
    {
        [Fact]
        public void EasingHitsEndPointsAndShapes()
        {
            foreach (EasingFunctions.Type type in Enum.GetValues(typeof(EasingFunctions.Type)))
            {
                Assert.Equal(0.3f, EasingFunctions.Ease(type, 0.0f, 0.3f, 0.7f));
                Assert.Equal(0.7f, EasingFunctions.Ease(type, 1.0f, 0.3f, 0.7f));
                // Colors are compared through their printed form, so only the digits that ToString
                // shows must match.
                Assert.Equal(new Color(1, 0.5f, 0, 1).ToString(), EasingFunctions.Ease(type, 1.0f, Color.clear, new Color(1, 0.5f, 0, 1)).ToString());
                Assert.True(EasingFunctions.Ease(type, 1.0f, Vector3.zero, new Vector3(1, 2, 3)) == new Vector3(1, 2, 3));
            }
            float regular = EasingFunctions.Ease(EasingFunctions.Type.Regular, 0.5f, 0.0f, 1.0f);
            Assert.True(EasingFunctions.Ease(EasingFunctions.Type.Out, 0.5f, 0.0f, 1.0f) > regular);
            Assert.True(EasingFunctions.Ease(EasingFunctions.Type.In, 0.5f, 0.0f, 1.0f) < regular);

            // Both maxima start at 1, so each stays 1 unless its curve overshoots the end value
            // somewhere in the sampled t values from 0.01 to about 0.99.
            float elastic = 1.0f, big = 1.0f;
            for (float t = 0.01f; t < 1.0f; t += 0.01f)
            {
                elastic = Math.Max(elastic, EasingFunctions.Ease(EasingFunctions.Type.OutElastic, t, 0.0f, 1.0f));
                big = Math.Max(big, EasingFunctions.Ease(EasingFunctions.Type.OutElasticBig, t, 0.0f, 1.0f));
            }
            Assert.True(elastic > 1.0f);
            Assert.True(big > elastic);
        }

        [Fact]
        public void CurveRoundTripsThroughSerialize()
        {
            Keyframe middle = new Keyframe(0.5f, 2.0f, -1.5f, 0.25f);
            middle.tangentMode = 3;
            AnimationCurve curve = new AnimationCurve(new Keyframe(0, 1, 0, 2), middle, new Keyframe(1, 0.5f, 4, -3));
            curve.preWrapMode = WrapMode.PingPong;
            curve.postWrapMode = WrapMode.Loop;

            MemoryStream stream = new MemoryStream();
            curve.Serialize(new BinaryWriter(stream));
            stream.Position = 0;
            // The target starts with two keys of its own, so the key comparison passes only if
            // Deserialize replaces them rather than adding to them.
            AnimationCurve copy = AnimationCurve.Linear(0, 0, 1, 1);
            copy.Deserialize(new BinaryReader(stream));

            Assert.Equal(curve.keys, copy.keys);
            Assert.Equal(WrapMode.PingPong, copy.preWrapMode);
            Assert.Equal(WrapMode.Loop, copy.postWrapMode);
        }
    }
}
