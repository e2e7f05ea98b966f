/*
 * Animates the list's scroll bar after a tap on its track. On mouse down, Update raycasts from the
 * GUI camera, records whether the thumb, the background or both were hit, and sets touch flags on
 * the CListPoolCreator. OnChange is registered in Start and removed in OnDestroy. It takes the
 * bar's new value as a target, and Update then eases the bar from the saved start value to it.
 */
using UnityEngine;

public class CScrollBarAccesser : MonoBehaviour {
    [Header("画面に対するRayを飛ばす対象のカメラ")]
    [SerializeField]
    Camera m_GUICamera;

    [Header("スクロールバーのつまみの部分")]
    [SerializeField]
    BoxCollider ThumbCollider;

    [Header("スクロールバーのバックグラウンド")]
    [SerializeField]
    BoxCollider BackgroundColider;

    [SerializeField]
    [Header("オブジェクトプール用スクロール")]
    CListPoolCreator m_listPoolCreator;

    /// <summary>
    /// どの値のColliderにタッチしたかの情報パターン ビットフラグと
    ///   ビットフラグを経由して二つをあたったかの判断をする
    /// </summary>
    enum eHitColliderType {
        /// <summary>
        /// Flags are OR-ed per hit collider, so hitting both the thumb and the background yields
        /// DOUBLE (3).
        /// </summary>
        NONE = 0,
        FOR =1<<0,
        BACK=1<<1,
        DOUBLE=FOR|BACK,
    }

    /// <summary>
    /// つまみ部分のサイズを教える
    /// </summary>
    public float ThumbColliderSizeY {
        get
        {
            return ThumbCollider.size.y;
        }
    }

    private eHitColliderType eHitType;
    private float m_startValue;
    private float m_endValue;
    private float m_moveValue;
    private bool m_isCalcNow = false;

    /// <summary>
    /// タッチしているか
    /// </summary>
    private bool m_touth = false;

    /// <summary>
    /// どのくらいの速さで変異させるか 数値が高いと速く動く
    /// </summary>
    private float m_duration = 1.0f;

	// Use this for initialization
    void Start() {
        EventDelegate.Add(m_listPoolCreator.ScrollBar.onChange, OnChange);
    }

    void OnDestroy() {
        EventDelegate.Remove(m_listPoolCreator.ScrollBar.onChange, OnChange);
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0)) {
            eHitType = eHitColliderType.NONE;
            Vector3 touchPos = Input.mousePosition;
            Ray mouseRay = m_GUICamera.ScreenPointToRay(touchPos);
            RaycastHit[] a_aHitArray = Physics.RaycastAll(mouseRay.origin, mouseRay.direction);
            if (a_aHitArray.Length > 0) {
                foreach (RaycastHit hit in a_aHitArray) {
                    Debug.Log(hit.collider.name);
                    if (hit.collider == ThumbCollider) {
                        eHitType |= eHitColliderType.FOR;
                    }
                    if(hit.collider == BackgroundColider){
                        eHitType |= eHitColliderType.BACK;
                    }
                }

                
                Debug.Log(string.Concat("<colorlime> eHitType = "+eHitType+"</color>"));
                if (eHitType != eHitColliderType.NONE) {
                    m_touth = true;
                }

                /*
                 * 当たった判定がダブルとNONE以外
                 **/
                if (eHitType != eHitColliderType.DOUBLE && eHitType != eHitColliderType.NONE) {
                    //  現在のスクロールバーの値を初期値の値として保存する
                    m_moveValue = 0.0f;
                    // Exactly one of thumb or background was hit. Both flags go up, progress
                    // resets and the current value is saved as the start, so the change that
                    // follows can be replayed as an animation by OnChange.
                    m_listPoolCreator.IsScrollBarTouch = true;
                    m_listPoolCreator.IsBackgroundTouch = true;
                    m_startValue = m_listPoolCreator.ScrollBar.value;
                }
                /*
                 * 当たった判定がダブルだった場合だけ変更を少し前にType分離している
                 * */
                else if (eHitType == eHitColliderType.DOUBLE) {
                    // When both were hit, only IsScrollBarTouch is set, so OnChange starts no
                    // animation. The flag is cleared again on mouse up.
                    m_listPoolCreator.IsScrollBarTouch = true;
                }
            }
        }
        if(Input.GetMouseButtonUp(0)&&m_touth){
            m_touth = false;
            /*
             * 当たった判定がダブルだった場合だけ変更を少し前にType分離している
             * */
            if (eHitType == eHitColliderType.DOUBLE) {
                m_listPoolCreator.IsScrollBarTouch = false;
            }
            // タッチしている判定をノーマルに戻す
            eHitType = eHitColliderType.NONE;
        }

        if (m_isCalcNow) {
            /*
             * 無限大値 NaN判定
             * */
            if (float.IsInfinity(m_moveValue) || float.IsNaN(m_moveValue)) {
                // Equal start and end values make CalclateMoveValue divide by zero, giving
                // Infinity (or NaN when deltaTime is also 0). The animation then stops without
                // moving the bar.
                m_isCalcNow = false;
                return;
            }

            /*
             * 数値がオーバーした場合
             * */
            if (m_moveValue >= 1.0f) {
                // Progress reached 1, so both touch flags are released and the animation ends,
                // though the interpolated value is still applied below this frame.
                m_isCalcNow = false;
                m_listPoolCreator.IsBackgroundTouch = false;
                m_listPoolCreator.IsScrollBarTouch = false;
            }

            /*
             * 数値の線形補間 
             * */
            float value = Util.Lerp.Linear(m_moveValue, m_startValue, m_endValue);
            m_listPoolCreator.ScrollBar.value = value;
            CalclateMoveValue();
        }
	}

    /// <summary>
    /// スクロールバーの値が変化した時に呼ばれる
    /// </summary>
    public void OnChange() {
        // An animation starts only after a background tap and only when none is running, so the
        // value writes Update makes during an animation don't restart it.
        if (m_listPoolCreator.IsBackgroundTouch && !m_isCalcNow) {
            m_listPoolCreator.IsBackgroundTouch = false;
            m_endValue = m_listPoolCreator.ScrollBar.value;
            m_isCalcNow = true;
            Debug.Log(string.Concat("<color=magenta> m_startValue = " + m_startValue + "</color>"));
            Debug.Log(string.Concat("<color=magenta> m_endValue = " + m_endValue + "</color>"));
            CalclateMoveValue();
        }
    }
    private void CalclateMoveValue() {
        // Progress grows by m_duration / |end - start| per second, so the animation lasts |end -
        // start| / m_duration seconds. E.g. start 0.2, end 0.7 and duration 1 give 0.5 s, about
        // 0.032 per frame at 60 fps.
        m_moveValue += Time.deltaTime
                            / Mathf.Abs(m_endValue - m_startValue) * m_duration;
    }
}
