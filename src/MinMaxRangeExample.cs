/*
 * Declares a MinMaxRange field limited to 0–100 through MinMaxRangeAttribute.
 */
using UnityEngine;

public class MinMaxRangeExample : MonoBehaviour
{
    [MinMaxRangeAttribute(0, 100)]
    public MinMaxRange _spawnFrequency;
}
