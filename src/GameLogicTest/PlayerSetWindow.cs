/*
 * Edits one player's stats in a popup. SetPlayerInfo keeps a reference to the UserPlayerData being
 * edited and fills the inputs, from the player master table when level is 0 and from the data
 * itself otherwise. Choosing a player from the pooled list, or submitting a player id, refills the
 * inputs from the master table. Closing writes every input back into that same object and then
 * asks LogicTestTeamSetting to redraw. Because the stored object is the caller's, closing changes
 * the caller's data in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace GameLogicTest
{
    public class PlayerSetWindow : MonoBehaviour
    {
        /// <summary>
        /// Master-table id of the player shown. It follows the latest fill, while the id written
        /// back on close is taken from m_PlayerIdInput.
        /// </summary>
        [Header("--- プレイヤーID ---")]
        public int m_PlayerId = 0;

        /// <summary>
        /// Copied from the edited data but never written back; SetWindowInfoToData leaves
        /// user_player_id on m_SetData unchanged.
        /// </summary>
        public int m_UserPlayerId = 0;

        [Header("--- LogicTestTeamSetting ---")]
        public LogicTestTeamSetting m_LogicTestTeamInfo = null;

        [Header("--- PlayerIdInputBOX ---")]
        public ParamInput m_PlayerIdInput = null;

        [Header("--- プレイヤーネーム ---")]
        public UILabel m_PlayerName = null;

        [Header("--- UIRoot ---")]
        public GameObject m_UiRoot = null;
        public GameObject m_PlayerListRoot = null;

        /// <summary>
        /// Indexed by casting InputParam to int, so the scene array must follow the enum order and
        /// hold at least 14 inputs.
        /// </summary>
        [Header("--- パラメーター ---")]
        public ParamInput[]     m_Params = null;

        [Header("--- PlayerListPool ---")]
        public CListPoolCreator m_PlayerListPool = null;
        
        /// <summary>
        /// SetPlayerInfo must run before the window is closed, since SetWindowInfoToData writes
        /// through this reference.
        /// </summary>
        private UserPlayerData m_SetData = null;

        public delegate void CloseCallBack(UserPlayerData _data);
        public CloseCallBack callBack = null;

        /////////////////////////
        //型定義
        /////////////////////////
        private enum InputParam
        {
            InsideShoot,    //!<インサイドシュート
            OutsideShoot,   //!<アウトサイドシュート
            Dribble,        //!<ドリブル
            Pass,           //!<パス
            Rebound,        //!<リバウンド
            Block,          //!<ブロック
            Steal,          //!<スティール
            Passcut,        //!<パスカット
            Stamina,        //!<スタミナ
            Tiredness,      //!<疲労度
            Skill1,         //!<スキルID１
            Skill2,         //!<スキルID２
            Skill3,         //!<スキルID３
            Lv,             //!<レベル
        };

        // Use this for initialization
        void Start()
        {

        }
        
        // Update is called once per frame
        void Update()
        {
        
        }

        //リストの初期化
        public void InitPlayerList()
        {
            // Copies every master player row into a list the pool can show, then wires each pooled
            // item so a click reaches OnPlayerListCallback.
            List<DataBase.PlayerData> playerList = new List<DataBase.PlayerData>();
            playerList.AddRange(DataBase.Players.AllDataToArray);

            m_PlayerListPool.initTableView(new ArrayList(playerList), null, 0);

            for (int i = 0; i < m_PlayerListPool.ItemPool.Count; i++)
            {
                LogicTestPlayerListItem playerListItem = m_PlayerListPool.ItemPool[i].GetComponent<LogicTestPlayerListItem>();
                playerListItem.callBack = OnPlayerListCallback;
            }
        }

        //選手情報をセットしてWindowを表示
        public void SetPlayerInfo(UserPlayerData _data)
        {
            //設定データ
            m_SetData = _data;

            // m_PlayerId is set before the fill methods run, because SetDataToWindowInfo looks up
            // the player name from m_PlayerId before it reassigns it.
            m_PlayerId = _data.player_id;

            m_UserPlayerId = _data.user_player_id;

            //レベルが初期値(0)ならデフォルトの設定をセット
            if (_data.level == 0)
            {
                SetDefaultPlayerData(_data.player_id);
            }
            else
            {
                //すでに選手情報が設定されている場合
                SetDataToWindowInfo(_data);
            }

            Debug.Log(_data);

            //表示
            m_UiRoot.SetActive(true);
        }

        //閉じるボタンのコールバック
        public void OnClickCloseButton()
        {
            // Inputs are copied into the data before the team setting view redraws, so the redraw
            // sees the edited values.
            SetWindowInfoToData();

            m_LogicTestTeamInfo.UpdateSettingTop();

            m_UiRoot.SetActive(false); //メニュー画面を非表示
        }

        //プレイヤー変更ボタンのコールバック
        public void OnClickPlayer()
        {
            m_PlayerListRoot.SetActive(true);

            InitPlayerList();
        }

        //選手情報をデフォルト(全選手情報)からセットする
        public void SetDefaultPlayerData(int _playerId)
        {
            // Fills the inputs from the master row for this id, with tiredness reset to 0 and
            // level set to 1. It does not touch m_SetData, so nothing is stored until the window
            // closes.
            DataBase.PlayerData playerData = DataBase.Players.Get(_playerId);

            //選手名の設定
            m_PlayerName.text = DataBase.PlayerNames.ChangeFromPlayerId(_playerId);

            //選手IDの設定
            m_PlayerId = _playerId;
            m_PlayerIdInput.SetInputValue(m_PlayerId);

            //その他
            m_Params[(int)InputParam.InsideShoot].SetInputValue(playerData.inside_shoot);
            m_Params[(int)InputParam.OutsideShoot].SetInputValue(playerData.outside_shoot);
            m_Params[(int)InputParam.Dribble].SetInputValue(playerData.dribble);
            m_Params[(int)InputParam.Pass].SetInputValue(playerData.pass);
            m_Params[(int)InputParam.Rebound].SetInputValue(playerData.rebound);
            m_Params[(int)InputParam.Block].SetInputValue(playerData.block);
            m_Params[(int)InputParam.Steal].SetInputValue(playerData.steal);
            m_Params[(int)InputParam.Passcut].SetInputValue(playerData.passcut);
            m_Params[(int)InputParam.Stamina].SetInputValue(playerData.stamina);
            m_Params[(int)InputParam.Tiredness].SetInputValue(0);
            m_Params[(int)InputParam.Lv].SetInputValue(1);
            m_Params[(int)InputParam.Skill1].SetInputValue(playerData.skill_id1);
            m_Params[(int)InputParam.Skill2].SetInputValue(playerData.skill_id2);
            m_Params[(int)InputParam.Skill3].SetInputValue(playerData.skill_id3);
        }

        //プレイヤーリストの選択処理
        public void OnPlayerListCallback(DataBase.PlayerData _player)
        {
            // Picking only refills the inputs. The new player reaches m_SetData on close, through
            // the id input that SetDefaultPlayerData has just set.
            SetDefaultPlayerData(_player.player_id);
            m_PlayerListRoot.SetActive(false); //リストを非表示
        }

        //選手情報をデータからセットする
        public void SetDataToWindowInfo(UserPlayerData _data)
        {
            //選手名の設定
            m_PlayerName.text = DataBase.PlayerNames.ChangeFromPlayerId(m_PlayerId);

            //選手IDの設定
            m_PlayerId = _data.player_id;
            m_PlayerIdInput.SetInputValue(m_PlayerId);

            //その他
            m_Params[(int)InputParam.InsideShoot].SetInputValue(_data.inside_shoot);
            m_Params[(int)InputParam.OutsideShoot].SetInputValue(_data.outside_shoot);
            m_Params[(int)InputParam.Dribble].SetInputValue(_data.dribble);
            m_Params[(int)InputParam.Pass].SetInputValue(_data.pass);
            m_Params[(int)InputParam.Rebound].SetInputValue(_data.rebound);
            m_Params[(int)InputParam.Block].SetInputValue(_data.block);
            m_Params[(int)InputParam.Steal].SetInputValue(_data.steal);
            m_Params[(int)InputParam.Passcut].SetInputValue(_data.passcut);
            m_Params[(int)InputParam.Stamina].SetInputValue(_data.stamina);
            // Unlike the default fill, tiredness and level keep the stored values.
            m_Params[(int)InputParam.Tiredness].SetInputValue(_data.tiredness);
            m_Params[(int)InputParam.Lv].SetInputValue(_data.level);
            m_Params[(int)InputParam.Skill1].SetInputValue(_data.skill_id1);
            m_Params[(int)InputParam.Skill2].SetInputValue(_data.skill_id2);
            m_Params[(int)InputParam.Skill3].SetInputValue(_data.skill_id3);
        }

        //WindowのInputの値を選手データにセットする
        public void SetWindowInfoToData()
        {
            //選手IDの設定
            m_SetData.player_id = m_PlayerIdInput.m_ParamValue;

            //その他
            m_SetData.inside_shoot = m_Params[(int)InputParam.InsideShoot].m_ParamValue;
            // Each stat is read from the input at the same InputParam index it was written to, so
            // the fill and write-back stay paired.
            m_SetData.outside_shoot = m_Params[(int)InputParam.OutsideShoot].m_ParamValue;
            m_SetData.dribble = m_Params[(int)InputParam.Dribble].m_ParamValue;
            m_SetData.pass = m_Params[(int)InputParam.Pass].m_ParamValue;
            m_SetData.rebound = m_Params[(int)InputParam.Rebound].m_ParamValue;
            m_SetData.block = m_Params[(int)InputParam.Block].m_ParamValue;
            m_SetData.steal = m_Params[(int)InputParam.Steal].m_ParamValue;
            m_SetData.passcut = m_Params[(int)InputParam.Passcut].m_ParamValue;
            m_SetData.stamina = m_Params[(int)InputParam.Stamina].m_ParamValue;
            m_SetData.tiredness = m_Params[(int)InputParam.Tiredness].m_ParamValue;
            m_SetData.level = m_Params[(int)InputParam.Lv].m_ParamValue;
            m_SetData.skill_id1 = m_Params[(int)InputParam.Skill1].m_ParamValue;
            m_SetData.skill_id2 = m_Params[(int)InputParam.Skill2].m_ParamValue;
            m_SetData.skill_id3 = m_Params[(int)InputParam.Skill3].m_ParamValue;
        }

        //選手IDが変更された時にウィンドウに情報をセットする
        public void SubmitInputBox(GameObject _input)
        {
            // Only an input with integer validation is parsed into the id box; int.Parse throws on
            // text it cannot parse, such as an empty box.
            if (_input.GetComponent<UIInput>().validation == UIInput.Validation.Integer)
            {
                var number = int.Parse(_input.GetComponent<UIInput>().value);
                m_PlayerIdInput.SetInputValue(number);
            }

            // Runs for any input, reloading defaults from the id box's current value; e.g. typing
            // 105 into an integer box loads master row 105 with level 1.
            SetDefaultPlayerData(m_PlayerIdInput.m_ParamValue);
        }
    }
}
