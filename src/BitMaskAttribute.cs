/*
 * A field-only PropertyAttribute that stores the System.Type passed to its constructor in
 * propType.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Field)]
public class BitMaskAttribute : PropertyAttribute {

    public System.Type propType;

    public BitMaskAttribute(System.Type aType) {
        propType = aType;
    }
}
