using UnityEngine;

/// <summary>
/// MonoBehaviour singleton: Instance finds the one T in the scene, or makes a GameObject carrying
/// it, and keeps that object across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T m_instance = null;

	/// <summary>
	/// 固有のインスタンスを取得する（なければ生成する）
	/// </summary>
	public static T Instance
	{
		get
		{
			return CreateInstance();
		}
	}

	/// <summary>
	/// インスタンスの有無（生成はしない）
	/// </summary>
	public static bool IsExists
	{
		get
		{
			return m_instance != null || FindObjectOfType<T>() != null;
		}
	}

	/// <summary>
	/// Returns the existing instance, or creates one on a new GameObject named after T.
	/// </summary>
	public static T CreateInstance()
	{
		if (m_instance == null)
		{
			m_instance = FindObjectOfType<T>();
			if (m_instance == null)
			{
				GameObject obj = new GameObject(typeof(T).Name);
				m_instance = obj.AddComponent<T>();
			}
			DontDestroyOnLoad(m_instance.gameObject);
		}
		return m_instance;
	}

	/// <summary>
	/// インスタンスを GameObject ごと破棄する（次の Instance で作り直される）
	/// </summary>
	public static void Destroy()
	{
		if (m_instance != null)
		{
			Destroy(m_instance.gameObject);
		}
		m_instance = null;
	}
}
