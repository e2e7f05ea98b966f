using UnityEngine;

/// <summary>
/// Shows a button over the field in the inspector; pressing it calls the named method of the
/// component (the label is the button's caption). It does nothing at run time.
/// </summary>
public class ExecuteButtonAttribute : PropertyAttribute {

	/// <summary>ボタンで呼び出すメソッド名</summary>
	public string MethodName { get; private set; }

	/// <summary>ボタンの表示名</summary>
	public string Label { get; private set; }

	public ExecuteButtonAttribute( string methodName, string label ) {
		MethodName = methodName;
		Label = label;
	}
}
