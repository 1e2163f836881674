using System;

/// <summary>
/// A range of floats from start to end, set in the inspector.
/// </summary>
[Serializable]
public class RangeFloatSerializable
{
    public float start;
    public float end;
}
