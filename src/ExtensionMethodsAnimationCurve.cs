/*
 * Writes an AnimationCurve to a binary stream as a key count, then each keyframe in order, then
 * the pre- and post-wrap modes as ints. It reads the curve back in the same order, so both sides
 * must keep this field order or the reader misaligns.
 */
using UnityEngine;
using System.IO;

public static class ExtensionMethodsAnimationCurve 
{
    public static void Serialize( this AnimationCurve curve, BinaryWriter stream )
    {
        stream.Write(curve.length);
        foreach(var kf in curve.keys)
        {
            kf.Serialize(stream);
        }
        stream.Write((int)curve.preWrapMode);
        stream.Write((int)curve.postWrapMode);
    }

    public static void Deserialize( this AnimationCurve curve, BinaryReader stream)
    {
        int len = stream.ReadInt32();
        var keys = new Keyframe[len];
        for(int i = 0; i<len; i++)
        {
            var kf = new Keyframe();
            kf.Deserialize(stream);
            keys[i] = kf;
        }
        curve.keys = keys;
        curve.preWrapMode = (WrapMode)stream.ReadInt32();
        curve.postWrapMode = (WrapMode)stream.ReadInt32();
    }
}
