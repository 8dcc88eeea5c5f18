/// <summary>
/// Inspector attribute holding the lower and upper limits a min-max range may take.
/// </summary>
public class MinMaxRangeAttribute : UnityEngine.PropertyAttribute {
    public float minLimit;
    public float maxLimit;
    public MinMaxRangeAttribute(float minLimit, float maxLimit) {
        this.minLimit = minLimit;
        this.maxLimit = maxLimit;
    }
}
