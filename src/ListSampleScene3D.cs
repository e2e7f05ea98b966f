/*
 * Starts the game state in Awake. Its completion callback fills the 3D list with the user's
 * players as an ArrayList and then marks loading finished in m_isLoadEnd.
 */
using UnityEngine;
using System.Collections;

public class ListSampleScene3D : MonoBehaviour {

    [SerializeField]
    private CListPoolCreator m_modelList;

    private bool m_isLoadEnd = false;
    
   
    void Awake() {
        Singleton<GameStateManager>.Instance.StartGame(() =>
        {
            m_modelList.initTableView(new System.Collections.ArrayList(Singleton<GameStateManager>.Instance.UserPlayers.Value.ToArray()), null, 0);
            m_isLoadEnd = true;
        }, false, false);
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
    }
   
}
