/*
 * A pooled list row that shows a player's name and a 3D model. setUpListData resolves the player
 * record, picks an alternating background and starts CreatePlayer. CreatePlayer loads the model
 * and places it under PlayerPosition with a matching camera offset. Update shows or hides the
 * model with the row's visibility, and kill destroys it.
 */
using Network;
using UnityEngine;
using System.Collections;

using DataBase;

public class ListModeSample : CListBaseObj {
   [SerializeField]
    GameObject PlayerPosition = null;
    [SerializeField]
    UISprite Background = null;
    [SerializeField]
    UIViewport ViewPortCamera = null;
    [SerializeField]
    Camera PlayerDrawCamera = null;

    /// <summary>
    /// 表示するモデル
    /// </summary>
    private GameObject m_playerModel;

    /// <summary>
    /// モデル生成の世代番号
    /// </summary>
    private int m_createId = 0;

    protected override void init(){
        base.init();
        ViewPortCamera.sourceCamera = Camera.main;
    }
   
	// Use this for initialization
	void Start () {
        init();
    }
	
    protected override void kill(){
        base.kill();
        if(m_playerModel != null){
            Destroy(m_playerModel);
            m_playerModel = null;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (base.moveCheck()) {
            base.checkVisibilty();
        }
        if (m_playerModel != null) {
            m_playerModel.SetActive(verifyVisibility());
        }
    }

    public override void setUpListData(object in_listOneData) {
        base.setUpListData(in_listOneData);
        // Each call bumps the generation and drops the current model before the null check. A row
        // given null data ends up empty, and any CreatePlayer still loading for older data is
        // discarded.
        m_createId++;
        if (m_playerModel != null) {
            Destroy(m_playerModel);
            m_playerModel = null;
        }
        if (in_listOneData == null) {
            return;
        }
        UserPlayerData data = in_listOneData as UserPlayerData;
        if(data == null){
            Debug.LogError("Miss!!");
            return;
        }

        var a_PlayerData = ManagerBase<Players, PlayerData>.Get(data.player_id);
        m_baseLabel.text = a_PlayerData.name;

        // Rows alternate backgrounds by data index parity: index 4 gets Table_bg01, index 5 gets
        // Table_bg02.
        if (itemDataIndex % 2 == 0) {
            Background.spriteName = "Table_bg01";
        } else {
            Background.spriteName = "Table_bg02";
        }
        StartCoroutine(CreatePlayer(a_PlayerData.player_id, a_PlayerData.uniform_number, Singleton<GameStateManager>.Instance.User.Value.original_team_id));
    }

    IEnumerator CreatePlayer(int in_playerId, int in_jerseyNumber, int in_uniformNumber) {
        int a_createId = m_createId;
        yield return StartCoroutine(CT_ModelManager.Instance.CheckModelData(in_playerId, in_uniformNumber));
        // A setUpListData call during the wait changed m_createId, so this load is for stale data
        // and no model is created.
        if (a_createId != m_createId) {
            yield break;
        }
        var obj = CT_ModelManager.Generate(in_playerId, in_uniformNumber, in_jerseyNumber, true);
        ChangeLayersChildlen(obj, "Model");

        obj.transform.parent = PlayerPosition.transform;
        // Model and camera share an x offset of -450 per item number, e.g. item 2 puts both at x
        // -900, so each row's camera sits at its own model's x.
        obj.transform.localPosition = new Vector3(ItemNumber * -450, 0, 0);
        PlayerDrawCamera.transform.localPosition = new Vector3(ItemNumber * -450, 230, -200);
        obj.transform.localEulerAngles = new Vector3(0, -150, 0);
        obj.transform.localScale = new Vector3(170, 170, 170);
        Transform ts = obj.transform.GetChild(0);
        AnimationControll.StopAnim(ts.gameObject);
        m_playerModel = obj;
    }
    void ChangeLayersChildlen(GameObject in_obj, string in_layerName) {
        if (in_obj == null) { return; }
        // Recurses through every descendant, so the whole model hierarchy ends up on the named
        // layer.
        in_obj.layer = LayerMask.NameToLayer(in_layerName);
        foreach (Transform i in in_obj.transform) {
            if (i == null) {
                continue;
            }
            ChangeLayersChildlen(i.gameObject, in_layerName);
        }
    }
}
