/*
 * Builds a centered row of navigation icons from a prefab under a parent object, one per item, and
 * lights one of them. SetCreateNavigationIcon works out x positions 20 units apart, instantiates
 * the icons and lights the first, while ChangeNavigationIcon later lights only the given index.
 * Kill destroys the icons and nulls both arrays. It has to run between builds, because arrays that
 * already exist are reused as they are, whatever in_length is.
 */
using UnityEngine;

public class NavigationIconCreator : MonoBehaviour {

	/// <summary>
	/// ナビゲーションアイコンを配置する親オブジェクト
	/// </summary>
	[Header("ナビゲーションアイコンを配置する親オブジェクト")]
	[SerializeField] private GameObject NavigationIconGroup;

	/// <summary>
	/// NavigationIconのPrefabを取得
	/// </summary>
	[Header("ナビゲーションアイコンのプレハブ")]
	[SerializeField] private GameObject NavigationIconPrefab;

	/// <summary>
	/// Iconを配置する位置の配列
	/// </summary>
	private Vector3[] m_iconPositionArray;

	/// <summary>
	/// 生成したIconを格納する配列
	/// </summary>
	private NavigationIconControl[] m_navigationIconArray;

	private void OnDestroy(){
		Kill ();
	}

	/// <summary>
	/// メモリ破棄
	/// </summary>
	public void Kill(){
		if ( m_navigationIconArray != null ) {
			for ( int i = 0; i < m_navigationIconArray.Length; i++ ) {
				if ( m_navigationIconArray[i] != null ) {
					Destroy( m_navigationIconArray[i].gameObject );
					m_navigationIconArray[i] = null;
				}
			}
			m_navigationIconArray = null;
		}
		m_iconPositionArray = null;
	}

	public void SetCreateNavigationIcon( int in_length ){
		// A count of 0 or 1 builds no icons.
		if( in_length <= 1 ) {
			return;
		}

		if( m_navigationIconArray == null ) {
			m_navigationIconArray = new NavigationIconControl[in_length];
		}
		if( m_iconPositionArray == null ) {
			m_iconPositionArray = new Vector3[in_length];
		}


		int t_num = 0;
		int t_loopCount = in_length/2;
		// With an even count no icon sits at the center. For example, 4 gives t_loopCount 2 and x
		// = -30, -10, 10, 30.
		if( in_length % 2 == 0 ) {//偶数の場合
			for( int i = 0; i < t_loopCount; i++ ) {
				m_iconPositionArray[i] = new Vector3( 10+ ( i - t_loopCount )*20, 0, 0 );
				t_num++;
			}
			for( int i = 1; i < t_loopCount+1; i++ ) {
				m_iconPositionArray[t_num] = new Vector3( -10 + ( i*20 ), 0, 0 );
				t_num++;
			}
		}else{//奇数の場合
			for( int i = 0; i < t_loopCount; i++ ) {
				m_iconPositionArray[i] = new Vector3( ( i - t_loopCount )*20, 0, 0 );
				t_num++;
			}
			m_iconPositionArray[t_num] = new Vector3( 0, 0, 0 );
			t_num++;
			for( int i = 1; i < t_loopCount+1; i++ ) {
				m_iconPositionArray[t_num] = new Vector3( i*20, 0, 0 );
				t_num++;
			}
		}


		for( int i = 0; i < in_length; i++ ) {
			GameObject t_obj = Instantiate( NavigationIconPrefab ) as GameObject;
			t_obj.name = "Icon_" + i;
			t_obj.transform.parent = NavigationIconGroup.transform;

			m_navigationIconArray[i] = t_obj.GetComponent<NavigationIconControl>();
			m_navigationIconArray[i].Position	= m_iconPositionArray[i];
			m_navigationIconArray[i].Scale 		= new Vector3( 1, 1, 1 );
			// Icons take this object's layer so they are drawn by the same camera setup as the
			// creator.
			t_obj.layer = gameObject.layer;

			// Only the first icon starts lit, matching a selection at index 0.
			if( i == 0 ) {
				m_navigationIconArray[i].IconColor	= NavigationIconControl.eNavigation.ON;
			}else{
				m_navigationIconArray[i].IconColor	= NavigationIconControl.eNavigation.OFF;
			}

			t_obj = null;
		}
	}

	public void ChangeNavigationIcon( int in_index ) {
		// An index outside the array leaves every icon unlit.
		for( int i = 0; i < m_navigationIconArray.Length; i++ ) {
			if( i == in_index ) {
				m_navigationIconArray[i].IconColor = NavigationIconControl.eNavigation.ON;
			}else{
				m_navigationIconArray[i].IconColor = NavigationIconControl.eNavigation.OFF;
			}
		}
	}
}
