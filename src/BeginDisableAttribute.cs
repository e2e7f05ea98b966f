/*
 * A PropertyAttribute that carries no data, so it serves only as a field marker.
 */
using UnityEngine;

public class BeginDisableAttribute : PropertyAttribute{

	public BeginDisableAttribute() {
	
	}
}
