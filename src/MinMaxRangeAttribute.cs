/*
 * Declares an attribute carrying min and max limits, plus a serializable pair of float bounds.
 */
using UnityEngine;
using System;

public class MinMaxRangeAttribute : Attribute {
	public float Min { get; private set; }
	public float Max { get; private set; }
	
	public MinMaxRangeAttribute(float min, float max) {
		Min = min;
		Max = max;
	}
}

[Serializable]
public class RangedFloat {
	public float minValue;
	public float maxValue;
}
