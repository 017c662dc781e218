/*
 * Marker attribute carrying no values; applying it to a field is all it says.
 */
using UnityEngine;

public class InspectorToDecimal : PropertyAttribute {

	public InspectorToDecimal () {
	
	}
}
