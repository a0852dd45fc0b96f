/*
 * Writes a keyframe's in tangent, out tangent, tangent mode, time and value to a binary stream,
 * and reads them back in that same order.
 */
using UnityEngine;
using System.IO;

public static class ExtensionMethodsKeyframe 
{

    public static void Serialize( this Keyframe keyframe, BinaryWriter stream)
    {
        stream.Write(keyframe.inTangent);
        stream.Write(keyframe.outTangent);
        stream.Write(keyframe.tangentMode);
        stream.Write(keyframe.time);
        stream.Write(keyframe.value);
    }
    /// <summary>
    /// Keyframe is a struct, so the ref receiver makes the reads land in the caller's variable
    /// rather than in a copy.
    /// </summary>
    public static void Deserialize(this ref Keyframe keyframe, BinaryReader stream)
    {
        keyframe.inTangent = stream.ReadSingle();
        keyframe.outTangent = stream.ReadSingle();
        keyframe.tangentMode = stream.ReadInt32();
        keyframe.time = stream.ReadSingle();
        keyframe.value = stream.ReadSingle();   
    }
    
}
