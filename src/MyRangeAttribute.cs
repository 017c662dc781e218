/*
 * Holds a min/max pair for a field, stored as ints or as floats depending on which constructor the
 * argument types select.
 */
using UnityEngine;

public class MyRangeAttribute : PropertyAttribute
{
    /// <summary>
    /// Only the int pair is set here; for example MyRange(0, 10) leaves MinF and MaxF at 0.
    /// </summary>
    public MyRangeAttribute(int arg_min, int arg_max)
    {
        min_i = arg_min;
        max_i = arg_max;
    }

    public MyRangeAttribute(float arg_min, float arg_max)
    {
        min_f = arg_min;
        max_f = arg_max;
    }

    public float MinF
    {
        get
        {
            return min_f;
        }
    }

    public float MaxF
    {
        get
        {
            return max_f;
        }
    }

    public int MinI
    {
        get
        {
            return min_i;
        }
    }

    public int MaxI
    {
        get
        {
            return max_i;
        }
    }

    float min_f;
    float max_f;
    int min_i;
    int max_i;
}
