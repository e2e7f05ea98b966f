using UnityEngine;

/// <summary>
/// Marks the end of a block opened by BeginDisableAttribute.
/// </summary>
public class EndDisableAttribute : PropertyAttribute{

	public EndDisableAttribute() {
	
	}
}
