/*
 * A field PropertyAttribute that holds a float range. The two bounds are put in order unless
 * either is NaN, and integer views of the bounds are clamped to the int range.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public sealed class RangeAttribute : PropertyAttribute {
    public readonly float min;
    public readonly float max;

    public RangeAttribute(float min, float max) {
        // For example, (5, 1) stores min 1 and max 5. When either bound is NaN, both are stored
        // exactly as given.
        if (float.IsNaN(min) || float.IsNaN(max)) {
            this.min = min;
            this.max = max;
        } else {
            this.min = Math.Min(min, max);
            this.max = Math.Max(min, max);
        }
    }

    public int integralMin {
        get {
            // A NaN min maps to int.MinValue and a NaN max maps to int.MaxValue. Out-of-range
            // values clamp to the int limits, and other values truncate toward zero, so 2.7 gives
            // 2.
            if (float.IsNaN(min) || min < int.MinValue) return int.MinValue;
            if (int.MaxValue <= min) return int.MaxValue;
            return (int)min;
        }
    }
    public int integralMax {
        get {
            if (float.IsNaN(max) || int.MaxValue <= max) return int.MaxValue;
            if (max < int.MinValue) return int.MinValue;
            return (int)max;
        }
    }
}
