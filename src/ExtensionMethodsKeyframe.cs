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
    public static void Deserialize(this Keyframe keyframe, BinaryReader stream)
    {
        keyframe.inTangent = stream.ReadFloat();
        keyframe.outTangent = stream.ReadFloat();
        keyframe.tangentMode = stream.ReadInt32();
        keyframe.time = stream.ReadFloat();
        keyframe.value = stream.ReadFloat();   
    }
    
}
