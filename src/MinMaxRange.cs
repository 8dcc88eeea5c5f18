/// <summary>
/// The chosen start and end of a min-max field, within the limits of its MinMaxRangeAttribute.
/// </summary>
[System.Serializable]
public class MinMaxRange {
    public float rangeStart;
    public float rangeEnd;
}
