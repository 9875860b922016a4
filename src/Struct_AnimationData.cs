/*
 * Serializable pair that links an id string to an animation clip name, both empty by default.
 */
using System;

[Serializable]
public class Struct_AnimationData
{
    public string id = string.Empty;
    public string animation_clip_name = string.Empty;
}
