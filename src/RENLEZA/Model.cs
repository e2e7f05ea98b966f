/*
 * Holds the state of the limit break screen and carries out the operation. The model keeps the
 * base player, the material, the subject and the execution form, and raises events when the
 * subject or form changes. The material is either a player or an item ID, and SetMaterialPlayer
 * and SetMaterialItem keep the two exclusive. Done first predicts the resulting player locally,
 * then sends the request that matches the execution form. The success callback updates shared game
 * state, records whether it succeeded, switches the scene to the execute view and raises a
 * completion event. Extensions supplies the selection rules, success checks and item filtering
 * used around the model.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DataBase;
using Network;
using ItemData = Network.ItemData;


namespace RENLEZA
{
    namespace Breakthrough
    {
        /// <summary>
        /// リミットブレイク画面のデータを管理する。
        /// </summary>
        [System.Serializable]
        public class Model
        {
            #region Constants

            /// <summary>
            /// 使用アイテム ID。選手を素材にしている場合は 0。
            /// </summary>
            public const int UsingItemNothingId = 0;

            #endregion // Constants


            #region Variables

            /// <summary>
            /// Set once in the constructor. The success callbacks switch its view type.
            /// </summary>
            private readonly BreakthroughScene m_scene;
            /// <summary>
            /// Written through the ExecutionForm property so that listeners are notified.
            /// </summary>
            private ExecutionForm m_form;
            private Subject m_subject;
            /// <summary>
            /// The model's own copy of the selected base player, filled by the BaseUserPlayer
            /// setter.
            /// </summary>
            private UserPlayerData m_baseUserPlayer;

            #endregion // Variables


            #region Events ( Signals )

            /// <summary>
            /// <see cref="Subject"/> プロパティが変更された時に発生する。
            /// </summary>
            public event SubjectChangedEventHandler SubjectChanged;


            /// <summary>
            /// Raised by the ExecutionForm setter with the old and new values. It is raised even
            /// when both values are equal, because the setter does not compare them.
            /// </summary>
            public event ExecutionFormChangedEventHandler ExecutionFormChanged;


            /// <summary>
            /// <see cref="Done"/> メソッドによる
            /// リミットブレイク処理が終了した時に
            /// 選手を素材にしたリミットブレイクだった場合に発生する。
            /// </summary>
            public event Action OnBreakthroughWithPlayer;

            /// <summary>
            /// <see cref="Done"/> メソッドによる
            /// リミットブレイク処理が終了した時に
            /// アイテムを素材にしたリミットブレイクだった場合に発生する。
            /// </summary>
            public event Action OnBreakthroughWithItem;

            #endregion // Events


            #region Properties

            /// <summary>
            /// リミットブレイク画面 シーン。
            /// </summary>
            public BreakthroughScene Scene
            {
                get { return m_scene; }
            }

            /// <summary>
            /// 実行形態。
            /// </summary>
            public ExecutionForm ExecutionForm
            {
                get { return m_form; }
                set {
                    // The old value is read before assignment so that the event args carry both
                    // sides.
                    ExecutionForm oldValue = this.ExecutionForm;

                    m_form = value;

                    OnExecutionFormChanged( new ExecutionFormChangedEventArgs( oldValue, value ) );
                }
            }

            /// <summary>
            /// 目的。
            /// </summary>
            public Subject Subject
            {
                get { return m_subject; }
                set {
                    Subject oldValue = this.Subject;

                    m_subject = value;

                    // There is no equality check, so assigning the same subject again still raises
                    // SubjectChanged.
                    OnSubjectChanged( new SubjectChangedEventArgs( oldValue, value ) );
                }
            }

            /// <summary>
            /// リミットブレイク実施結果が成功したかどうか。
            /// </summary>
            public bool IsSucceeded { get; set; }

            #region Selected Player

            /// <summary>
            /// リミットブレイク対象となる選手データ。
            /// </summary>
            public UserPlayerData BaseUserPlayer
            {
                get { return m_baseUserPlayer; }
                set {
                    // A non-null value goes through CopyFrom into an instance owned by the model,
                    // reusing that instance once it exists, rather than storing the caller's
                    // reference. Null clears the selection and so makes IsBasePlayerSelected
                    // false.
                    if ( value != null ) {
                        if ( m_baseUserPlayer == null ) {
                            m_baseUserPlayer = new UserPlayerData();
                        }
                        m_baseUserPlayer.CopyFrom( value );
                    } else {
                        m_baseUserPlayer = null;
                    }
                }
            }

            /// <summary>
            /// リミットブレイク対象となる選手が選択済みかどうか。
            /// </summary>
            public bool IsBasePlayerSelected
            {
                get { return ( BaseUserPlayer != null ); }
            }

            /// <summary>
            /// リミットブレイクに利用する選手データ。
            /// </summary>
            public UserPlayerData MaterialUserPlayer { get; private set; }

            /// <summary>
            /// リミットブレイクに利用する選手が選択済みかどうか。
            /// </summary>
            public bool IsMaterialPlayerSelected
            {
                get { return ( MaterialUserPlayer != null ); }
            }

            #endregion // Selected Player

            #region Selected Item

            /// <summary>
            /// リミットブレイクに利用するアイテムの ID。
            /// </summary>
            public int UsingItemId { get; set; }

            /// <summary>
            /// リミットブレイクに利用するアイテムが選択済みかどうか。
            /// </summary>
            public bool IsMaterialItemSelected
            {
                // Only IDs above zero count as selected, so UsingItemNothingId (0) or a negative
                // ID means no item.
                get { return ( 0 < UsingItemId ); }
            }

            #endregion // Selected Item


            /// <summary>
            /// リミットブレイクの結果による演出を行うために引数としてセットして再生するための選手データ。
            /// </summary>
            public UserPlayerData BrokenUserPlayer { get; set; }


            /// <summary>
            /// Filled by GetBasePlayerList with an analysis of the players it lists.
            /// </summary>
            public UserPlayerStatusAnalyzer PlayerAnalyzer { get; private set; }

            #endregion // Properties


            #region Constructor

            public Model( BreakthroughScene scene )
            {
                m_scene = scene;

                this.PlayerAnalyzer = new UserPlayerStatusAnalyzer();
            }

            #endregion // Constructor


            #region Signals

            protected virtual void OnSubjectChanged( SubjectChangedEventArgs e )
            {
                if ( this.SubjectChanged != null ) {
                    this.SubjectChanged( this, e );
                }
            }

            protected virtual void OnExecutionFormChanged( ExecutionFormChangedEventArgs e )
            {
                if ( this.ExecutionFormChanged != null ) {
                    this.ExecutionFormChanged( this, e );
                }
            }

            #endregion // Signals


            #region Methods

            /// <summary>
            /// 素材にする選手の一覧を取得する。
            /// </summary>
            /// <returns>素材にする選手の一覧。</returns>
            public UserPlayerData[] GetBasePlayerList()
            {
                // 併合素材にできない選手をはじく
                IEnumerable<UserPlayerData> playerList = GameStateManager.Instance.UserPlayers.Value;
                // CanDisplayAsBasePlayer returns true for every player, so this step keeps the
                // whole list.
                playerList = PlayerDataUtility.ExtractPlayers( playerList, ( n ) => n.CanDisplayAsBasePlayer() );
                playerList = PlayerDataUtility.SortAsDefault( playerList, false );

                // The analysis runs after filtering and sorting, so PlayerAnalyzer reflects the
                // exact list that is returned.
                this.PlayerAnalyzer.Analyze( playerList );

                return playerList.ToArray();
            }

            public UserPlayerData[] GetMaterialPlayerList()
            {
                IEnumerable<UserPlayerData> playerList = GameStateManager.Instance.UserPlayers.Value;

                // The candidates depend on the current base player, so BaseUserPlayer should be
                // set before this is called.
                playerList = PlayerDataUtility.GetMaterialPlayersInList( this.BaseUserPlayer, playerList );

                return playerList.ToArray();
            }

            /// <summary>
            /// A player not yet at max breakthrough gets MaxLevelUp. A player at max whose skills
            /// can still rise gets SkillLevelUp. Null, or a player who fits neither case, gets
            /// None.
            /// </summary>
            public static Subject GetSubjectFromBasePlayer( UserPlayerData baseUserPlayer )
            {
                if ( baseUserPlayer == null ) {
                    return Subject.None;
                }

                Subject subject = Subject.None;

                if ( !baseUserPlayer.IsMaxBreakthrough() ) {
                    subject = Subject.MaxLevelUp;
                }
                else if ( baseUserPlayer.CanLevelUpSkills() ) {
                    subject = Subject.SkillLevelUp;
                }

                return subject;
            }

            public static UserPlayerData GenerateBrokenUserPlayer( UserPlayerData baseUserPlayer, UserPlayerData materialUserPlayer )
            {
                if ( baseUserPlayer == null ) {
                    Debug.LogWarning( "<color=yellow>ベースの選手が正しく設定されていない！</color>", null );
                    return null;
                }

                // Tries the next rarity first. For example, rarity_id 3 looks up 4; if 4 has no
                // data it falls back to 3 itself. The method returns null only when neither lookup
                // finds data.
                Int32 rarityId = baseUserPlayer.rarity_id + 1;
                RarityData rarityData = Rarities.Get( rarityId );
                if ( rarityData == null ) {
                    rarityId = baseUserPlayer.rarity_id;
                    rarityData = Rarities.Get( rarityId );
                    if ( rarityData == null ) {
                        Debug.LogWarning( "<color=yellow>これ以上リミットブレイクできない！</color>", null );
                        return null;
                    }
                }

                // Works on a clone so that the base player's data stays unchanged.
                UserPlayerData brokenUserPlayer = baseUserPlayer.Clone() as UserPlayerData;
                brokenUserPlayer.rarity_id = rarityId;

                // With a material player, the level resets to 1 and exp becomes the combined
                // exp_total, which the loop below spends. With an item, the base level and exp
                // carry over.
                if ( materialUserPlayer != null ) {
                    brokenUserPlayer.level = 1;
                    brokenUserPlayer.exp_total = materialUserPlayer.exp_total + baseUserPlayer.exp_total;
                    brokenUserPlayer.exp = brokenUserPlayer.exp_total;
                }

                // Each pass spends the exp that the current level requires, up to the new rarity's
                // max_level. For example, level 1 with exp 250, where level 1 needs 100 and level
                // 2 needs 200: 250 - 100 = 150 reaches level 2, then 150 < 200 stops there.
                while ( brokenUserPlayer.level < rarityData.max_level ) {
                    PlayerLevelData levelData = PlayerLevels.Get( brokenUserPlayer.level, brokenUserPlayer.rarity_id );

                    if ( brokenUserPlayer.exp < levelData.exp ) {
                        break;
                    }

                    brokenUserPlayer.exp -= levelData.exp;
                    brokenUserPlayer.level++;
                }

                return brokenUserPlayer;
            }

            /// <summary>
            /// Uses the model's current Subject.
            /// </summary>
            public Int32 GetNeedTeamPoints( UserPlayerData userPlayer )
            {
                return GetNeedTeamPoints( userPlayer, this.Subject );
            }

            public static Int32 GetNeedTeamPoints( UserPlayerData baseUserPlayer, Subject subject )
            {
                if ( baseUserPlayer == null ) {
                    return 0;
                }

                Int32 teamPoint = 0;
                // For skill level up, adds the team_point of each skill that has a next step
                // (next_skill_id not 0). For example, two such skills costing 5 and 8 plus one
                // final skill give 13.
                if ( subject == Subject.SkillLevelUp ) {
                    SkillData skillData = null;
                    foreach ( Int32 skillId in baseUserPlayer.GetSkillIdsArray() ) {
                        skillData = Skills.Get( skillId );
                        if ( skillData != null && skillData.next_skill_id != 0 ) {
                            teamPoint += skillData.team_point;
                        }
                    }
                }
                else {
                    // In every other case the cost is the current rarity's team_point, or 0 once
                    // the player is at max breakthrough.
                    RarityData nowRarityData = Rarities.Get( baseUserPlayer.rarity_id );
                    if ( !baseUserPlayer.IsMaxBreakthrough() ) {
                        teamPoint += nowRarityData.team_point;
                    }
                }

                Debug.Log( "<color=gray>必要TP: " + teamPoint + "</color>", null );
                return teamPoint;
            }

            /// <summary>
            /// リミットブレイクを実施する。
            /// </summary>
            public void Done()
            {
                Debug.Log( "<color=gray>リミットブレイク 実行</color>", null );

                // The local prediction is stored first. The success callbacks later overwrite it
                // with the server's player.
                this.BrokenUserPlayer = GenerateBrokenUserPlayer( BaseUserPlayer, MaterialUserPlayer );
                if ( this.BrokenUserPlayer == null ) {
                    // Null means the base player is unset or no rarity data was found. Throwing
                    // here stops before any request is sent.
                    throw new NullReferenceException( "BrokenUserPlayer が null です。" );
                }

                // ExecutionForm must be WithPlayer or WithItem; any other value throws.
                if ( this.ExecutionForm == ExecutionForm.WithPlayer ) {
                    CommunicateToBreakthroughWithPlayer();
                }
                else if ( this.ExecutionForm == ExecutionForm.WithItem ) {
                    CommunicateToBreakthroughWithItem();
                }
                else {
                    throw new InvalidOperationException( "Model.ExecutionForm is invalid or unspecified." );
                }
            }

            /// <summary>
            /// Choosing a player resets the item ID to UsingItemNothingId, so only one kind of
            /// material stays selected.
            /// </summary>
            public void SetMaterialPlayer( UserPlayerData userPlayer )
            {
                this.MaterialUserPlayer = userPlayer;
                this.UsingItemId = UsingItemNothingId;
            }

            /// <summary>
            /// Choosing an item clears the material player. In the shown code, only this method and
            /// SetMaterialPlayer write MaterialUserPlayer.
            /// </summary>
            public void SetMaterialItem( Int32 itemId )
            {
                this.UsingItemId = itemId;
                this.MaterialUserPlayer = null;
            }

            /// <summary>
            /// 操作：リミットブレイク 選手素材 - 通信
            /// </summary>
            public void CommunicateToBreakthroughWithPlayer()
            {
                // Both BaseUserPlayer and MaterialUserPlayer must be set, because their IDs are
                // read while building the message. The success lambda casts the result back to the
                // concrete message type.
                var message = new MessageBreakthroughUsePlayer(
                    // 通信成功時
                    ( resultMessage ) =>
                    {
                        return this.CallbackBreakthroughWithPlayer( resultMessage as MessageBreakthroughUsePlayer );
                    },
                    // 通信エラー時
                    ErrorOnCommunication
                ) {
                    BaseUserPlayerId = this.BaseUserPlayer.user_player_id,
                    MaterialUserPlayerId = this.MaterialUserPlayer.user_player_id,
                    CheatData = GameStateManager.Instance.UserCheat.GetCheatLogData()
                };

                // 送信
                message.Send();
            }

            /// <summary>
            /// 操作：リミットブレイク アイテム素材 - 通信
            /// </summary>
            public void CommunicateToBreakthroughWithItem()
            {
                // Sends the base player ID and UsingItemId. Errors go to the same
                // ErrorOnCommunication handler as the player form.
                var message = new MessageBreakthroughUseItem(
                    // 通信成功時
                    ( resultMessage ) =>
                    {
                        return this.CallbackBreakthroughWithItem( resultMessage as MessageBreakthroughUseItem );
                    },
                    // 通信エラー時
                    ErrorOnCommunication
                ) {
                    BaseUserPlayerId = this.BaseUserPlayer.user_player_id,
                    ItemId = this.UsingItemId,
                    CheatData = GameStateManager.Instance.UserCheat.GetCheatLogData()
                };

                // 送信
                message.Send();
            }

            /// <summary>
            /// 操作：リミットブレイク 選手素材 - 通信成功時の処理。
            /// </summary>
            private Boolean CallbackBreakthroughWithPlayer( MessageBreakthroughUsePlayer message )
            {
                // Order matters. The user data and player list are updated while BaseUserPlayer
                // still holds the data from before the request, and success is judged against that
                // data.
                var state = GameStateManager.Instance;

                //
                // リミットブレイク後データの更新
                //
                state.User.UpdateData( message.User );

                //
                // 併合素材から手持ち一覧から削除するため、現在持っている手持ち選手一覧を取得
                //
                List<UserPlayerData> updatedPlayers = new List<UserPlayerData>( state.UserPlayers.Value );
                Debug.Log( updatedPlayers.ToDebugString(), null );

                // リミットブレイクさせた選手 を更新
                PlayerDataUtility.UpdateToList( message.UserPlayer, updatedPlayers );

                // 素材にした選手 を削除
                UserPlayerData materialUserPlayer = updatedPlayers.GetUserPlayerData( this.MaterialUserPlayer.user_player_id );
                // The material is found by ID in the copied list and removed there, so the stored
                // list no longer contains it once it is written back.
                updatedPlayers.Remove( materialUserPlayer );
                Debug.Log( "<color=gray>手持ちリストから削除:\n" + materialUserPlayer + "</color>", null );

                //
                // 更新した選手一覧からリスト再作成
                //
                state.UserPlayers.UpdateData( updatedPlayers );
                Debug.Log( updatedPlayers.ToDebugString(), null );

                // リミットブレイク結果を演出に使うため保持
                this.BrokenUserPlayer = message.UserPlayer;

                // 結果を保持（リミットブレイク、スキルレベルアップ判定）
                if ( this.Subject == Subject.SkillLevelUp ) {
                    // Compares the base from before the request with the server's player. Skill
                    // level up uses the lenient mode, where one raised skill is enough.
                    this.IsSucceeded = Extensions.IsSkillLevelUpSucceeded( this.BaseUserPlayer, this.BrokenUserPlayer, false );
                }
                else {
                    this.IsSucceeded = Extensions.IsLevelMaxUpSucceeded( this.BaseUserPlayer, this.BrokenUserPlayer );
                }

                //
                // 実行画面へ遷移させる
                //
                if ( this.Scene.CurrentViewType == ViewType.PlayerSelect ) {
                    // Only the player select view moves on to execute; any other view is left as
                    // it is.
                    this.Scene.CurrentViewType = ViewType.Execute;
                }

                // リミットブレイク通信が終了したので、リミットブレイク結果に関する演出を実行させるフック。
                if ( this.OnBreakthroughWithPlayer != null ) {
                    // Raised last, after state, result and view are updated, so handlers see the
                    // final data.
                    this.OnBreakthroughWithPlayer();
                }

                return true;
            }

            /// <summary>
            /// 操作：リミットブレイク アイテム素材 - 通信成功時の処理。
            /// </summary>
            private Boolean CallbackBreakthroughWithItem( MessageBreakthroughUseItem message )
            {
                var state = GameStateManager.Instance;

                //
                // リミットブレイク後データの更新
                //
                state.User.UpdateData( message.User );

                // 現在持っている手持ち選手一覧を取得
                List<UserPlayerData> updatedPlayers = new List<UserPlayerData>( state.UserPlayers.Value );

                // リミットブレイクさせた選手 を更新
                if ( PlayerDataUtility.UpdateToList( message.UserPlayer, updatedPlayers ) ) {
                    // The player list is written back only when UpdateToList returns true.
                    // Otherwise an error is logged and the stored players stay unchanged.
                    state.UserPlayers.UpdateData( updatedPlayers );
                }
                else {
                    Debug.LogError( "そんなばかな", null );
                }

                // 現在持っているアイテムリストを取得、使用したアイテムの所持数を減らす
                List<ItemData> updatedItems = new List<ItemData>( state.UserItemStacks.Value );
                ItemData itemData = updatedItems.GetItemDataWithItemId( message.ItemId );
                // Decrements the used item's count in the copied list, which is then written back.
                // For example, cnt 3 becomes 2.
                --itemData.cnt;
                state.UserItemStacks.UpdateData( updatedItems );
                Debug.Log( "<color=gray>アイテムを1個減らした (item_id=" + itemData.item_id + ")</color>", null );

                // リミットブレイク結果を演出に使うため保持
                this.BrokenUserPlayer = message.UserPlayer;

                // 結果を保持（リミットブレイク、スキルレベルアップ判定）
                if ( this.Subject == Subject.SkillLevelUp ) {
                    this.IsSucceeded = Extensions.IsSkillLevelUpSucceeded( this.BaseUserPlayer, this.BrokenUserPlayer, false );
                }
                else {
                    // Same success rules as the player callback, applied to the item result.
                    this.IsSucceeded = Extensions.IsLevelMaxUpSucceeded( this.BaseUserPlayer, this.BrokenUserPlayer );
                }

                //
                // 実行画面へ遷移させる
                //
                if ( this.Scene.CurrentViewType == ViewType.PlayerSelect ) {
                    this.Scene.CurrentViewType = ViewType.Execute;
                }

                // リミットブレイク通信が終了したので、リミットブレイク結果に関する演出を実行させるフック。
                if ( this.OnBreakthroughWithItem != null ) {
                    // Raised last so that handlers see the updated state and view.
                    this.OnBreakthroughWithItem();
                }

                return true;
            }

            /// <summary>
            /// 操作：リミットブレイク 通信エラー時の処理。
            /// </summary>
            private Boolean ErrorOnCommunication( Message message, ErrorType errorType, StatusCode statusCode )
            {
                // Returns true when the error is handled here with a dialog. Any other status code
                // returns false without a dialog.
                Debug.LogWarning( "<color=red>リミットブレイク通信でえらった (" + errorType + "," + statusCode + ")</color>", null );

                string text = string.Empty;

                // statuscode 毎の処理

                switch ( statusCode ) {
                    // The known codes only choose the message text; the shared dialog below shows
                    // it.
                    case StatusCode.MAX_BREAKTHROUGH_STEP: {
                            text = TextResources.Change( "TRAINING_MESSAGE_ERROR_PLAYERS_LEVEL_MAX" );
                        }
                        break;

                    case StatusCode.ITEM_UNAVAILABLE: {
                            text = TextResources.Change( "ITEM_NOT_AVAILABLE" );
                        }
                        break;

                    case StatusCode.USER_CHEAT_BLOCK: {
                            //● 5012【チート対策ブロック】
                            //○エラー条件
                            //・各所にて使用しているチート対策データの不整合など
                        SimpleDialogManager.Instance.PopUp( DialogParam.BUTTON_NUM.ONE, TextResources.Change( "USER_CHEAT_MESSAGE" ) ,
                                                            () => { // OK押してから処理
                                SimpleDialogManager.Instance.Exit( () => {
                                    GameStateManager.Instance.GotoLogin();
                                } );
                        }, null );
                        // This code shows its own dialog, which leads to login after OK, and
                        // returns early to skip the shared dialog.
                        return true;
                    }

                    default:
                        return false;
                }

                // 共通処理
                {
                    SimpleDialogManager dialog = SimpleDialogManager.Instance;
                    // A single-button dialog that simply closes on OK.
                    dialog.PopUp( DialogParam.BUTTON_NUM.ONE, text,
                                () => { // OK押してから処理
                        dialog.Exit();
                    }, null );
                }

                return true;
            }

            #endregion // Methods


            #region EventArgs

            /// <summary>
            /// <see cref="Model.SubjectChanged"/> イベント引数
            /// </summary>
            public class SubjectChangedEventArgs : BeforeAfterEventArgs<Subject>
            {
                /// <summary>
                /// Carries the subject before and after a change.
                /// </summary>
                public SubjectChangedEventArgs( Subject from, Subject to )
                    : base( from, to )
                { }
            }


            public class ExecutionFormChangedEventArgs : BeforeAfterEventArgs<ExecutionForm>
            {
                /// <summary>
                /// Carries the execution form before and after a change.
                /// </summary>
                public ExecutionFormChangedEventArgs( ExecutionForm from, ExecutionForm to )
                    : base( from, to )
                { }
            }

            #endregion // EventArgs


            #region EventHandlers

            /// <summary>
            /// <see cref="Model.SubjectChanged"/> イベントハンドラ
            /// </summary>
            public delegate void SubjectChangedEventHandler( Model sender, SubjectChangedEventArgs args );

            public delegate void ExecutionFormChangedEventHandler( Model sender, ExecutionFormChangedEventArgs args );
            #endregion // EventHandlers
        }

        /// <summary>
        /// リミットブレイク機能 構造拡張
        /// </summary>
        public static class Extensions
        {
            /// <summary>
            /// Item effect IDs matched in GetBreakthroughItems.
            /// </summary>
            private const Int32 ItemEffectLevelUpRankAll = 40;
            private const Int32 ItemEffectPlayer = 10000;

            public static bool HasFlag( this UserPlayerStatus a, UserPlayerStatus flag )
            {
                // True only when every bit of flag is also set in a. For example, a =
                // InTeam|InEntry with flag InTeam gives true. A zero flag always gives true.
                return ( a & flag ) == flag;
            }

            /// <summary>
            /// リミットブレイク 基準としての選択が可能な状態かどうか。
            /// </summary>
            public static bool IsEnabledForBase( this UserPlayerStatus flag )
            {
                // A player can be the base unless NoMoreBreakthrough is set.
                return ( !HasFlag( flag, UserPlayerStatus.NoMoreBreakthrough ) );
            }


            /// <summary>
            /// リミットブレイク 素材としての選択が可能な状態かどうか。
            /// </summary>
            public static bool IsEnabledForMaterial( this UserPlayerStatus flag )
            {
                // A player can be material only when neither InTeam nor InEntry is set.
                return ( ( !HasFlag( flag, UserPlayerStatus.InTeam ) ) &&
                     ( !HasFlag( flag, UserPlayerStatus.InEntry ) )
                     );
            }

            /// <summary>
            /// リミットブレイク機能における基準選手として表示できるかどうか。
            /// </summary>
            public static Boolean CanDisplayAsBasePlayer( this UserPlayerData userPlayer )
            {
                // Accepts every player.
                return true;
            }

            /// <summary>
            /// リミットブレイク機能において基準選手として選択可能かどうか。
            /// </summary>
            public static Boolean CanSelectAsBasePlayer( this UserPlayerData userPlayer )
            {
                IEnumerable<UserPlayerData> playerList = GameStateManager.Instance.UserPlayers.Value;

                playerList = PlayerDataUtility.GetMaterialPlayersInList( userPlayer, playerList );
                // Only a null result is rejected; an empty list still passes this check.
                if ( playerList == null ) {
                    return false;
                }

                List<UserTeamData> userTeams = GameStateManager.Instance.UserTeams.Value;

                // A player who belongs to any team category cannot be selected as the base.
                if ( userPlayer.IsInTeam( userTeams, UserTeamCategory.All ) ) {
                    return false;
                }
                
                return true;
            }

            /// <summary>
            /// リミットブレイク機能において素材選手として選択可能かどうか。
            /// </summary>
            public static Boolean CanSelectAsMaterialPlayer( this UserPlayerData userPlayer )
            {
                List<UserTeamData> userTeams = GameStateManager.Instance.UserTeams.Value;
                // A player is rejected as material when they belong to any team category.
                if ( userPlayer.IsInTeam( userTeams, UserTeamCategory.All ) ) {
                    return false;
                }

                return true;
            }

            public static Boolean IsLevelMaxUpSucceeded( UserPlayerData beforeUserPlayer, UserPlayerData afterUserPlayer )
            {
                // Both records must describe the same player, or ArgumentException is thrown.
                if ( beforeUserPlayer.user_player_id != afterUserPlayer.user_player_id ) {
                    throw new ArgumentException(
                        "user_player_id が異なります。" +
                        "同じ選手を表すデータでなければいけません" +
                        ": " + beforeUserPlayer.user_player_id + ", " + afterUserPlayer.user_player_id,
                        "afterUserPlayer"
                        );
                }

                RarityData beforeRarity = Rarities.Get( beforeUserPlayer.rarity_id );
                RarityData afterRarity = Rarities.Get( afterUserPlayer.rarity_id );

                Debug.Log( "<color=gray>Max level: " + beforeRarity.max_level + " -> " + afterRarity.max_level + "</color>", null );
                // Success means the rarity's max level rose. For example, 40 -> 50 gives true,
                // while equal max levels give false.
                return ( beforeRarity.max_level < afterRarity.max_level );
            }

            public static Boolean IsSkillLevelUpSucceeded( UserPlayerData beforeUserPlayer, UserPlayerData afterUserPlayer, Boolean strictly = false )
            {
                if ( beforeUserPlayer.user_player_id != afterUserPlayer.user_player_id ) {
                    throw new ArgumentException(
                        "user_player_id が異なります。" +
                        "同じ選手を表すデータでなければいけません" +
                        ": " + beforeUserPlayer.user_player_id + ", " + afterUserPlayer.user_player_id,
                        "afterUserPlayer"
                        );
                }

                // isOk starts as strictly: true for the mode where every skill must rise, false
                // for the mode where one is enough. If no skill is compared, the result equals
                // strictly.
                bool isOk = strictly;

                int[] skillIdsB = beforeUserPlayer.GetSkillIdsArray();
                int[] skillIdsA = afterUserPlayer.GetSkillIdsArray();

                // Skills are paired by index up to the shorter array. Before-skills already at max
                // level are skipped, and so are after-skills with no data.
                for ( int i = 0; i < skillIdsB.Length && i < skillIdsA.Length ; ++i ) {
                    SkillData skillDataB = Skills.Get( skillIdsB[i] );
                    
                    if ( skillDataB.IsLevelMax() ) {
                        continue;
                    }
                    
                    SkillData afterSkillData = Skills.Get( skillIdsA[i] );
                    if ( afterSkillData == null ) {
                        Debug.LogWarning( "<color=yellow>AfterSkill が null です（skill id: " + skillIdsA[i] + "） </color>", null );
                        continue;
                    }

                    // Strict mode stops at the first skill that did not rise, lenient mode at the
                    // first that did. For example, with levels 1 -> 2 and 3 -> 3, strict gives
                    // false and lenient gives true.
                    if ( strictly ) {
                        // (厳しく) 最後まで成功でなければならない
                        isOk &= ( skillDataB.level < afterSkillData.level );
                        if ( !isOk ) {
                            break;
                        }
                    }
                    else {
                        // (緩く) 一つでも成功したら成功
                        isOk |= ( skillDataB.level < afterSkillData.level );
                        if ( isOk ) {
                            break;
                        }
                    }
                }

                Debug.Log( "<color=gray>スキルアップ成功？(Strictly " + strictly + "): " + isOk + "</color>\n" + beforeUserPlayer + "\n" + afterUserPlayer, null );
                return isOk;
            }

            public static List<ItemData> GetBreakthroughItems( this UserPlayerData baseUserPlayer )
            {
                // Uses the item stacks currently held in game state.
                return GetBreakthroughItems( GameStateManager.Instance.UserItemStacks.Value, baseUserPlayer );
            }

            /// <summary>
            /// リミットブレイクで利用できるアイテムを収集して返す。
            /// </summary>
            /// <param name="items">元データ。<see cref="Network.ItemData"/> をコレクションにしたもの。</param>
            /// <param name="baseUserPlayer">リミットブレイクの基準となる選手データ。</param>
            public static List<ItemData> GetBreakthroughItems( this IEnumerable<ItemData> items, UserPlayerData baseUserPlayer )
            {
                // A null base player gives null rather than an empty list.
                if ( baseUserPlayer == null ) {
                    return null;
                }

                RarityData rarity = Rarities.Get( baseUserPlayer.rarity_id );
                // An item qualifies if it is a held rank-all level-up item (cnt above 0) whose
                // effect_value is at least the base rarity's rarity value. It also qualifies if it
                // is a player item whose effect_value equals the base player's player_id; that
                // case does not test cnt. Matching items are sorted ascending.
                var targetItems = items.Extract
                (
                    n => ( n.effect_id == ItemEffectLevelUpRankAll && 0 < n.cnt && rarity.rarity <= n.effect_value )
                    || ( n.effect_id == ItemEffectPlayer && n.effect_value == baseUserPlayer.player_id )
                ).SortByDefault( SortOrder.Ascending );

                return targetItems.ToList();
            }

            public static String ToStringForDebug( IEnumerable<ItemData> items )
            {
                // Writes the count, then one ToString line per item.
                string text = "items count: " + items.Count() + "\n";
                foreach ( var item in items ) {
                    text += item.ToString() + "\n";
                }
                return text;
            }
        }
    }
}
