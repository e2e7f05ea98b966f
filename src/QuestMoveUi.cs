using UnityEngine;

/// <summary>
/// クエストワールドUIの移動.
/// </summary>
public class QuestMoveUi : MonoBehaviour 
{
	[Header("----- Obj格納場所 -----")]
	public GameObject	m_ObjStorage;

	// Use this for initialization
	void Start () {	}
	
	// Update is called once per frame
	void Update () { }

	/// <summary>
	/// ワールドUI前へ.
	/// </summary>
	public void Forward()
	{
		// Needs a TweenPosition on this object; otherwise tweenPos is null and the call throws.
		var tweenPos = gameObject.GetComponent<TweenPosition>();
		tweenPos.PlayForward();
	}

	/// <summary>
	/// ワールドUI後ろへ.
	/// </summary>
	public void Reverse()
	{
		var tweenPos = gameObject.GetComponent<TweenPosition>();
		tweenPos.PlayReverse();
	}

	/// <summary>
	/// CSやFSを新しいのものに入れ替える.
	/// </summary>
	public void Change( GameObject _set = null, System.Action _callback = null ){
		// tweenが取れなかったら終了
		var tween = gameObject.GetComponent<TweenPosition>();
		if(tween == null){ return; }

		// Runs once, when the reverse tween (sliding out) ends. The panel is swapped while off
		// screen and then slides back in. The true argument removes the delegate after one call,
		// so repeated Change calls do not stack it.
		EventDelegate.Add(tween.onFinished, () => {
			if( _set != null )
			{
				// Assumes the current panel is child 0. With no child, GetChild throws.
				var tmp = gameObject.transform.GetChild(0);

				// 今垂れているCSやFSをストックへ
				tmp.parent = m_ObjStorage.transform;

				// 渡されたCSやFSを入れる
				_set.transform.parent = gameObject.transform;
				// Centers the new panel on the tweened parent.
				_set.transform.localPosition = Vector3.zero;
			}

			if ( _callback != null) {
                _callback();
			}

			tween.PlayForward();

        },true );

		tween.PlayReverse();
	}

	/// <summary>
	/// iposの子供に_setを代入.
	/// </summary>
	/// <param name="_set">代入する値</param>
	public void Insert( GameObject _set ){
		// Same swap as Change, but immediate, with no tween.
		var tmp = gameObject.transform.GetChild(0);

		//    今垂れているCSやFSをストックへ
		tmp.parent = m_ObjStorage.transform;

		// 渡されたCSやFSを入れる
		_set.transform.parent = gameObject.transform;
		_set.transform.localPosition = Vector3.zero;
	}
}
