/*
 * Builds a recommended starting five and bench from a team's players and applies them. Players are
 * grouped by main position and sorted by an offence, defence or balance score, with an optional
 * preference for a tactic type. The choice settings are static and shared by all instances.
 * Recommend snapshots them, and an opponent run overrides them and later has them restored in
 * TacticesCheck. Control flows from Recommend through up to three fallback passes for starters,
 * then into RecommendBench for the bench, and ends in TacticesCheck, which sets the tactic, saves
 * the team and enforces the rarity cap. The five position lists are rebuilt by CreateAllList and
 * cleared by Kill between passes.
 */
using System.Collections.Generic;
using System.Linq;
using DataBase;

public class RecommendSetting
{
    // 戦術を考慮するかどうか
    public static bool IsTactics
    {
        get { return m_isTactices; }
        set { m_isTactices = value; }
    }

    // 何か一度でもおすすめの設定順を変えたらオススメを固定で行うためのもの
    public static bool IsRecommendRun { set; get; }

    // おすすめの計算順
    public static byte SelectItemIndex
    {
        get { return m_selectItemIndex; }
        set { m_selectItemIndex = value; }
    }
    /// <summary>
    /// Holds 1 for offence, 2 for defence or 3 for balance. Any other value makes every score 0.
    /// </summary>
    private static byte m_selectItemIndex;
    /// <summary>
    /// The per-instance backups are filled at the start of Recommend and restored only at the end
    /// of an opponent run in TacticesCheck.
    /// </summary>
    private byte m_backupIndex;

    // スタミナを気にするときにオススメを変更する
    public static bool IsStamina
    {
        get { return m_isStamina; }
        set { m_isStamina = value; }
    }
    private static bool m_isStamina = false;
    private bool m_backupStamina;

    // 戦術を気にするときにオススメを固定する
    private static bool m_isTactices = true;
    private bool m_backupTactics;


    /// <summary>
    /// 全てのサブポジションに選ばれている選手たち
    /// </summary>
    private List<List<Network.UserPlayerData>> positions;

    /// <summary>
    /// Replaced with a fresh object at the start of every Recommend. It collects the starter ids,
    /// the bench ids and the tactic id.
    /// </summary>
    private Network.UserTeamData teamData;

    // おすすめ順に並べた選手たちを作る
	private void CreateAllList()
	{
		positions = new List<List<Network.UserPlayerData> >();
		for(int i = 0; i < 5; i++)
            positions.Add(new List<Network.UserPlayerData>());  
	}
    private List<Network.UserPlayerData> CreateList(List<Network.UserPlayerData> in_targetList)
	{
		if(in_targetList != null)
		{
			in_targetList.Clear();
			in_targetList.TrimExcess();
			return in_targetList;
		}
		return new List<Network.UserPlayerData>();
	}
	/// <summary>
	/// Recommend and RecommendBench pass false, which empties the lists between passes but keeps
	/// their capacity. OnDestroy uses the default true to also trim them.
	/// </summary>
	public void Kill(bool in_isDestroy = true)
	{
		if(positions == null)
			return;
		foreach(List<Network.UserPlayerData> n in positions)
		{
			ListDelete(n, in_isDestroy);
		}
	}
	private void ListDelete(List<Network.UserPlayerData> io_targetList, bool in_isDestroy = true)
	{
		if(io_targetList != null)
		{
			io_targetList.Clear();
			// 削除の場合のみ
			if(in_isDestroy)
				io_targetList.TrimExcess();
		}
	}
	// すべてソートする
	private void SortListAll()
	{
		foreach(List<Network.UserPlayerData> n in positions)
		{
			SortList(n);
		}
	}
	// 指定の選手たちをソートする
	private void SortList(List<Network.UserPlayerData> io_targetList)
	{
		if(io_targetList != null)
		{
			io_targetList.Sort(CompareByPower);
		}
	}
	// どの順番でおすすめを選択するか
	public int GetPlayerParameter(Network.UserPlayerData in_userPlayerData)
	{
		int ret = 0;
		// Scoring depends on the static m_selectItemIndex and m_isStamina, so changing a toggle
		// changes how the next sort orders players.
		switch(m_selectItemIndex)
        {
        // オフェンス順
		case 1: 
			ret = TeamUtility.OffencePower(in_userPlayerData, m_isStamina); 
			break;

        // ディフェンス順
        case 2: 
			ret = TeamUtility.DefencePower(in_userPlayerData, m_isStamina); 
			break;

        // オールラウンド順
        case 3: 
			ret = TeamUtility.BalancePower(in_userPlayerData, m_isStamina);
			break;
		default: 
			return 0;
		}
		return ret;
	}

    // 指定ポジションの選手を抽出する 
	public static void PositionExtraction(List<Network.UserPlayerData> io_list, Network.UserPlayerData[] io_players, int in_positionIndex)
	{
		// nullチェック
		if(io_list == null)
			Debug.LogError("Null Data List");
		for(int i = 0; i < io_players.Length; ++i)	
		{
			Network.UserPlayerData player = io_players[i];
			if(player != null)
			{
                var playerData = ManagerBase<Players, PlayerData>.Get(player.player_id);
				if(playerData.position_id_main == in_positionIndex)
					io_list.Add(player);
			}
		}
    }
    // 指定のサブポジションの選手を抽出する 
	private void SubPositionExtraction(List<Network.UserPlayerData> io_list, Network.UserPlayerData[] io_players, int in_positionIndex)
	{
		// nullチェック
		if(io_list == null)
			Debug.LogError("Null Data List");
		for(int i = 0; i < io_players.Length; ++i)	
		{
			Network.UserPlayerData player = io_players[i];
			if(player != null)
			{
                var playerData = ManagerBase<Players, PlayerData>.Get(player.player_id);
				// The four sub-position ids are checked in turn. The break adds a player only
				// once, even if the same id appears in two sub slots.
				int[] positionData = new int[4]{ playerData.position_id_sub1, playerData.position_id_sub2, playerData.position_id_sub3, playerData.position_id_sub4};
				for(int j = 0; j < positionData.Length; j++)
				{
					// ポジションが同じなら追加
					if(positionData[j] == in_positionIndex)
					{
						io_list.Add(player);
						break;
					}
				}
			}
		}
    }

    // 並べ変え
    public int CompareByPower(Network.UserPlayerData in_a, Network.UserPlayerData in_b)
	{
		// Subtracting a's score from b's sorts in descending order. For example, a = 80 and b = 95
		// gives 15, which is positive, so b comes first.
		return GetPlayerParameter(in_b) - GetPlayerParameter(in_a);
	}
    // おすすめが完璧にセットできているか
	private bool IsBestMemberSettingOk(List<Network.UserPlayerData> in_dataList)
	{
		// A list is accepted when it has no null entry. Each null marks a position for which no
		// player was found.
		for(int i = 0; i < in_dataList.Count; i++)
		{
			if(in_dataList[i] == null)
				return false;
		}
		return true;
	}
    // チームデータにセット
	private void SetTeamMember(bool in_isStamen, List<Network.UserPlayerData> in_list)
	{
		if(teamData == null)
			teamData = new Network.UserTeamData();
		// スタメン
		if(in_isStamen)
		{
			// The starter list must hold five entries, one per position, in position order.
			teamData.user_player_id1 = in_list[0].user_player_id;
			teamData.user_player_id2 = in_list[1].user_player_id;
			teamData.user_player_id3 = in_list[2].user_player_id;
			teamData.user_player_id4 = in_list[3].user_player_id;
			teamData.user_player_id5 = in_list[4].user_player_id;
		}
		// ベンチ
		else
		{
			// ベンチは５人以上となる場合に備えて、リストに直す
			List<int> ids = new List<int>();
			// Null bench slots are skipped and the remaining ids are packed to the front. At most
			// five are written, and slots beyond the id count are left unchanged.
			for(int i = 0; i < in_list.Count; i++)
			{
				if(in_list[i] != null)
					ids.Add(in_list[i].user_player_id);
			}
			for(int i = 0; i < 5; i++)
			{
				// []が存在しない場合抜ける
				if(ids.Count <= i)
					break;
				switch(i)
				{
				case 0: teamData.user_player_id_bench1 = ids[0]; break;
				case 1: teamData.user_player_id_bench2 = ids[1]; break;
				case 2: teamData.user_player_id_bench3 = ids[2]; break;
				case 3: teamData.user_player_id_bench4 = ids[3]; break;
				case 4: teamData.user_player_id_bench5 = ids[4]; break;
				}
			}
		}
	}
    //　戦術チェック
    private Network.UserPlayerData CheckSpecialityTactics(List<Network.UserPlayerData> in_list, bool isUser)
	{
		// The list is already sorted by score, so the first player whose type equals the team's
		// tactic id, or is 6, is the best-scoring match. With tactics off, or with no match, the
		// top player is returned. An empty list gives null.
		if(in_list.Count == 0)
			return null;
		// 戦術を考慮の場合
		if(m_isTactices)
		{
			// 戦術のタイプを抽出する
			int tacticsType = isUser ? TeamUtility._UserTeamData.tactics_id : TeamUtility._PartnerTeamData.tactics_id;
			// 戦術を加味して１位を返す
			foreach(var n in in_list)
			{
                var playerData = ManagerBase<Players, PlayerData>.Get(n.player_id);
				if(playerData.player_type_id == tacticsType || playerData.player_type_id == 6)
				{
					return n;
				}
			}
		}
		// １位を返す
		return in_list[0];
	}
    /// <summary>
    /// Same selection as the overload above, but it also reports the index of the chosen player.
    /// The callers shown here ignore that index.
    /// </summary>
    private Network.UserPlayerData CheckSpecialityTactics(List<Network.UserPlayerData> in_list, out int out_listIndex, bool isUser)
	{
		out_listIndex = 0;
		if(in_list.Count == 0)
			return null;
		// 戦術を考慮の場合
		if(m_isTactices)
		{
			// 戦術のタイプを抽出する
			int tacticsType = isUser ? TeamUtility._UserTeamData.tactics_id : TeamUtility._PartnerTeamData.tactics_id;
			// 戦術を加味して１位を返す
			for(int i = 0; i < in_list.Count; i++)
			{
                var playerData = ManagerBase<Players, PlayerData>.Get(in_list[i].player_id);
				if(playerData.player_type_id == tacticsType || playerData.player_type_id == 6)
				{
					out_listIndex = i;
					return in_list[i];
				}
			}
		}
		// 見つからなかった場合は１位を返す
		return in_list[0];
	}

    // 指定のポジション（枠）にサブポジションで１位の人をあてはめる
	private Network.UserPlayerData GetSubPositionPlayer(int in_positionId, List<Network.UserPlayerData> in_positionList, List<Network.UserPlayerData> in_memberList, bool isUser)
	{
		// おすすめリストに載っているプレイヤーを１人ずつ吟味しながら、サブポジションを満たす人をブチ込んでいくために必要な行程
		SubPositionExtraction(in_positionList, in_memberList.ToArray(), in_positionId);
		// リストを能力順に（指定のオススメ順で）並び替え
		SortList(in_positionList);

		// 戦術を含めて１位を取得
		return CheckSpecialityTactics(in_positionList, isUser);
	}

	// おすすめをやめる
	public void RecommendAllSkip(bool in_isUser)
	{
		// Only the user team on a screen where no change was ever confirmed is forced to these
		// settings. Because they are written to the statics and a user run does not restore them,
		// they persist afterwards.
		if(!IsRecommendRun && in_isUser)
		{
			// このままだとオススメスキップ時は前回のポップリストやトグルの設定に関係なく、常にこの設定が伝搬してしまうため変更
			m_selectItemIndex = 3;
			m_isStamina = true;
			m_isTactices = true;
			Debug.Log("<color=cyan> 一度もおすすめを変更していない </color>");
		}

		Recommend(in_isUser);
    }

    // おすすめ置換
    // トップを集め
    public bool Recommend(bool in_isUser = true)
	{
        // 退避
        this.m_backupIndex = m_selectItemIndex;
        // This snapshot is what TacticesCheck restores after an opponent run. A user run keeps any
        // settings written during it.
        this.m_backupStamina = m_isStamina;
        this.m_backupTactics = m_isTactices;

		// 相手チームの場合はスキップにして引数無視
		if(!in_isUser)
		{
			// オススメスキップ時は前回のポップリストやトグルの設定に関係なく、常にこの設定が伝搬してしまうため変更
			m_isStamina = true;
			// An opponent is always chosen by balance score, with stamina and tactics considered.
			m_selectItemIndex = 3;
			m_isTactices = true;
		}

		// チームを初期化
		if(teamData != null)
			teamData = null;
		teamData = new Network.UserTeamData();

		// ベンチがおすすめどおりにならなかった時などのリターンの時に使われる変数
		bool ret = false;

		// 全スキップ、もしくはPlayByPlay・Matchから遷移してきた場合
		bool isRecommendSkip = GameDecisions.GameDecision.m_isAllSkip||Singleton<GameStateManager>.Instance.PrevScene == GameScene.PlayByPlay||Singleton<GameStateManager>.Instance.PrevScene == GameScene.Match;
		// 選手全員のリストを取得
		var members = in_isUser ? TeamUtility.SearchPlayerId(Singleton<GameStateManager>.Instance.UserTeams.Value[0],false,true) : TeamUtility.SearchPlayerId(TeamUtility._PartnerTeamData,false, false);
		// 選手の数
		int playersCount = isRecommendSkip ? members.Length : Singleton<GameStateManager>.Instance.UserPlayers.Value.Count;
		// Outside the tutorial the count comes from the member list or from the user's players.
		// During the tutorial it is fixed to 6 or 5, and players are read from
		// TeamUtility._UserPlayerDataArray, so the source must hold at least that many entries.
		if(!Singleton<GameStateManager>.Instance.IsFinishTutorial)
		{
			// チュートリアル中の選手の数
			playersCount = Singleton<TutorialManager>.Instance.IsJump() ? 6 : 5;
		}
		// 全員のプレイヤーを保持（リストである必要なし）
		var players = new Network.UserPlayerData[playersCount];
		for(int i = 0; i < players.Length; i++)
		{
			if(players[i] == null)
				players[i] = new Network.UserPlayerData();
			// オススメノーチェックの場合はメンバーから、チュートリアルの場合はそれ以前の選手リストから、それ意外は現在の選手リストから
			if(isRecommendSkip)
				players[i].CopyFrom(members[i]);
			else
			{
				if(Singleton<GameStateManager>.Instance.IsFinishTutorial)
					players[i].CopyFrom(Singleton<GameStateManager>.Instance.UserPlayers.Value[i]);
				else
					players[i].CopyFrom(TeamUtility._UserPlayerDataArray[i]);
			}
		}

		// 星数制限
		bool restrict = TeamUtility.RarityLimit > 0 && in_isUser;
		// 星数制限の加味した選手たち
		var nextCheckList = players.Where(n => {
			// The rarity limit applies only to the user team and only when it is positive. Players
			// whose rarity exceeds it are left out of every pass.
			return !restrict || !(ManagerBase<Rarities, RarityData>.Get(n.rarity_id).rarity > TeamUtility.RarityLimit);
		});
		// リストを作る
		CreateAllList();
		//　ポジションごとに順番にしている
		for(int i = 0; i < positions.Count; i++)
		{
			// List i receives the players whose main position id is i + 1.
			PositionExtraction(positions[i], nextCheckList.ToArray(), i + 1);
		}
		// ソート
		SortListAll();
		// メインポジションにセットする選手
		var mainPositionBest = new List<Network.UserPlayerData>();
		// 戦術を加味して、すべてのポジションで基本オススメ上位の選手をリストに加える
		foreach(List<Network.UserPlayerData> n in positions)
		{
			// Any position with no candidates contributes null here, which sends the flow to the
			// fallback passes.
			mainPositionBest.Add(CheckSpecialityTactics(n, in_isUser));
		}
		// 被った選手を省く
		nextCheckList = nextCheckList.Where(a => {
			// Where is deferred and the lambda reads mainPositionBest each time it is enumerated.
			// Later ToArray or ToList calls therefore exclude whoever occupies a slot at that
			// moment, including slots filled afterwards.
			return !mainPositionBest.Exists(b => a == b);
		});
		// 解放
		Kill(false);
		// おすすめ順セットされている選手の数が引かれた結果、すべてリストに入っていたらOK
		if(IsBestMemberSettingOk(mainPositionBest))
		{
			// オススメをチームデータに登録（スタメンだけ）
			SetTeamMember(true, mainPositionBest);
			// ベンチメンバーの選択へ
			ret = RecommendBench(nextCheckList.ToList(), players, in_isUser);
			return ret;
		}
		//---------------------------------------
		// NGの場合

		// 空いているポジションに入れる選手を作り直す
		CreateAllList();
		//　上で選ばれた選手用に新たなリストを作る ポジション人数ループ
		for(int i = 0; i < mainPositionBest.Count; i++)
		{
			// Second pass: main-position candidates are re-extracted from the players left over,
			// and only empty slots are filled from them.
			PositionExtraction(positions[i], nextCheckList.ToArray(), i + 1);
			if(mainPositionBest[i] == null)
			{
				// 戦術を加味して選手候補リストから選手をはめ込む
				int dummyToVoid = 0;
				mainPositionBest[i] = CheckSpecialityTactics(positions[i], out dummyToVoid, in_isUser);
			}
		}
		// 被っている選手を省く
		nextCheckList = nextCheckList.Where(a => {
			return !mainPositionBest.Exists(b => a == b);
		});
		// おすすめ順セットされている選手の数が引かれた結果、すべてリストに入っていたらOK
		if(IsBestMemberSettingOk(mainPositionBest))
		{
			// オススメをチームデータに登録（スタメンだけ）
			SetTeamMember(true, mainPositionBest);
			// ベンチメンバーの選択へ
			ret = RecommendBench(nextCheckList.ToList(), players, in_isUser);
			return ret;
		}
		//---------------------------------------
		// NGの場合
		// 星数制限を伴ったリストにおすすめ順で再挑戦
		nextCheckList = nextCheckList.OrderByDescending(n => {
			// Third pass: position is ignored. Each empty slot takes the best-scoring remaining
			// player under the tactic rule, and that player is then filtered out of the pool.
			return GetPlayerParameter(n);
		});
		//　上で選ばれた選手用に新たなリストを作る ポジション人数ループ
		for(int i = 0; i < mainPositionBest.Count; i++)
		{
			// NULLの場合は吟味しなおす
			if(mainPositionBest[i] == null)
			{
				int dummyToVoid = 0;
				// おすすめの上位から戦術を加味したうえで１位を探す
				Network.UserPlayerData player = CheckSpecialityTactics(nextCheckList.ToList(), out dummyToVoid, in_isUser);
				mainPositionBest[i] = player;
				// 選ばれた選手を省く
				nextCheckList = nextCheckList.Where(n => n != player);
			}
		}
		// おすすめ順セットされている選手の数が引かれた結果、すべてリストに入っていたらOK
		if(IsBestMemberSettingOk(mainPositionBest))
		{
			// オススメをチームデータに登録（スタメンだけ）
			SetTeamMember(true, mainPositionBest);
			// ベンチメンバーの選択へ
			ret = RecommendBench(nextCheckList.ToList(), players, in_isUser);
			return ret;
		}
		// 上２つの処理ですべて弾けてしまった場合のいずれかのポジション（メインもしくはサブ）
		Debug.LogError("Miss Recommend!!!");
		// When every pass leaves a gap, nothing is written to the team and TacticesCheck does not
		// run, yet true is returned.
		return true;
	}

    // ベンチのオススメ
    private bool RecommendBench(List<Network.UserPlayerData> in_nextCheckList, Network.UserPlayerData[] in_players, bool in_isUser)
	{
		// ベンチがおすすめどおりにならなかった時などのリターンの時に使われる変数
		bool ret = false;
		// ここから残りの選手の選抜
		CreateAllList();
		// 各リストに残っているプレイヤーを入れる
		for(int i = 0; i < positions.Count; i++)
		{
			PositionExtraction(positions[i], in_nextCheckList.ToArray(), i + 1);
		}
		// おすすめ順に並べる
		SortListAll();
		var mainPositionBenchBest = new List<Network.UserPlayerData>();
		// 戦術を加味して、すべてのポジションで基本オススメ上位の選手をリストに加える
		foreach(List<Network.UserPlayerData> n in positions)
		{
			mainPositionBenchBest.Add(CheckSpecialityTactics(n, in_isUser));
		}
		//---------------------------------------
		// ここまでOKだった場合（以降 Bench用）
		// リストを解放
		Kill(false);
		// リストに残っている選手から先ほど作ったベンチメンバーに含まれているやつを除く
		var NextCheckList = in_nextCheckList.Where(a => {
			// Like the starter filter, this reads mainPositionBenchBest lazily. Each ToList in the
			// loop below therefore already excludes players chosen for earlier positions.
			return !mainPositionBenchBest.Exists(b => a == b);
		});
		//---------------------------------------
		// 残り控えのメンバーにメインポジションが空のやつがいなければこのままおｋ
		if(IsBestMemberSettingOk(mainPositionBenchBest))
		{
			SetTeamMember(false, mainPositionBenchBest);
			// 戦術の再設定
			ret = TacticesCheck(in_players, in_isUser);
			return ret;
		}
		//---------------------------------------

		// スタメン選別とおなじ
		// メインポジションにセットされた選手をサブポジションにはめ直す選手をベンチで作る
		CreateAllList();
		//　上で選ばれた選手用に新たなリストを作る
		for(int i = 0; i < mainPositionBenchBest.Count; i++)
		{
			// まだメインポジションが送られて無い場合はサブポジションを適用した選手を送る
			if(mainPositionBenchBest[i] == null)
				mainPositionBenchBest[i] = GetSubPositionPlayer(i + 1, positions[i], NextCheckList.ToList(), in_isUser);
		}
		// 被っている選手を省く
		NextCheckList = in_nextCheckList.Where(a => {
			return !mainPositionBenchBest.Exists(b => a == b);
		});
		// おすすめ順セットされている選手の数が引かれた結果、すべてリストに入っていたらOK
		if(IsBestMemberSettingOk(mainPositionBenchBest))
		{
			// おすすめ順セットされている選手の数が引かれた結果、すべてリストに入っていたらOK
			SetTeamMember(false, mainPositionBenchBest);
			// 戦術の再設定
			ret = TacticesCheck(in_players, in_isUser);
			return ret;
		}
		NextCheckList = NextCheckList.OrderByDescending(n => {
			return GetPlayerParameter(n);
		});
		//　上で選ばれた選手用に新たなリストを作る
		int outValue = 0;
		for(int i = 0; i < mainPositionBenchBest.Count; i++)
		{
			// NULLの場合は吟味しなおす
			if(mainPositionBenchBest[i] == null && NextCheckList.Any())
			{
				// おすすめの上位から戦術を加味したうえで１位を探す
				Network.UserPlayerData player = CheckSpecialityTactics(NextCheckList.ToList(), out outValue, in_isUser);
				// スタメン用リストに代入
				mainPositionBenchBest[i] = player;
				// 選ばれた選手を省く
				NextCheckList = NextCheckList.Where(n => n != player);
			}
		}
		// ベンチの決定
		SetTeamMember(false, mainPositionBenchBest);
		// 戦術の再設定
		ret = TacticesCheck(in_players, in_isUser);
		return ret;
	}
    // 保有選手から戦術を考慮して１位を決定する
	private int searchTactics()
	{
		// スタメンを全部拾ってくる
		Network.UserPlayerData[] selectedPlayers = TeamUtility.SearchPlayerId(teamData, true,true);
		// ディクショナリ（戦術のタイプと数）
		Dictionary<int, int> tactics = new Dictionary<int, int>();
		for(int i = 0; i < selectedPlayers.Length; i++)
		{
            var playerData = ManagerBase<Players, PlayerData>.Get(selectedPlayers[i].player_id);
			// キーは戦術のタイプ、要素数が人数
			if(!tactics.ContainsKey(playerData.player_type_id))
				tactics.Add(playerData.player_type_id, 1);
			else
				tactics[playerData.player_type_id]++;
		}
		var sortList = new List<int>();
		var keys = tactics.Keys;
		var tacticsKeys = new int[keys.Count];
		// 要素がない場合
		if(tactics.Count == 0)
			return sortList[0] % 10;
		keys.CopyTo(tacticsKeys, 0);
		// 要素が２種類以上ある場合（３種類は無いはず）
		if(tactics.Count > 1)
		{
			// ソートから指定戦術が多かったとしても２タイプあるなら最多戦術は選べない
			for(int i = 0; i < tacticsKeys.Length; i++)
			{
				// 人数と戦術ナンバーの合致する数値を作り、
				//　戦術ナンバーは毎回同じ数値が入るため、
				// 並び替え→　人数の大きい順に並ぶ仕組みになる（同じ戦術数なら同じ数）
				sortList.Add(tactics[tacticsKeys[i]] * 10 + tacticsKeys[i]);
			}
			// 人数が多い（降順）で並び替え
			sortList.Sort((a, b) => b - a);
			// ソンピングの場合は
			if(sortList[0] % 10 == 6)
			{
				// ２番目のID番号を返す
				return sortList[1] % 10;
			}
		}
		// 要素が１つの場合
		else
		{
			// If every starter is type 6, the user team's current tactic is kept.
			if(tacticsKeys[0] == 6)
			{
				return TeamUtility._UserTeamData.tactics_id;
			}
			sortList.Add(tactics[tacticsKeys[0]] * 10 + tacticsKeys[0]);

		}
		return sortList[0] % 10;
	}


    // 戦術チェック
    // 最終下限チェック
    // チームデータに戦術ID減っているかをチェックしている関数
    private bool TacticesCheck(Network.UserPlayerData[] in_players, bool in_isUser)
	{
		// 戦術を変えると下限レアリティの場合は弾かれるので
		var backUp = new Network.UserTeamData();
		// The current user team is saved first so it can be put back if the rarity check below
		// fails.
		backUp.CopyFrom(TeamUtility._UserTeamData);
		// スタメン戦術もベンチ戦術もスタメンの戦術のデータが入ってくる
		teamData.tactics_id = in_isUser ? TeamUtility._UserTeamData.tactics_id : Singleton<GameStateManager>.Instance.OpponentTeam.tactics_id;
		// 戦術を固定していない場合は
		if(!m_isTactices && in_isUser)
		{
			Debug.Log("<color=lime>Tactics Change!!!</color>");
			// 保有選手から戦術を加味して１位を決定する
			teamData.tactics_id = searchTactics();
		}

        // メモリー変数から再設定
        if (in_isUser)
            TeamUtility.SetUserTeamData(teamData);
        else
        {
            // 値を遡る
            m_selectItemIndex = m_backupIndex;
            // The settings the opponent run forced are restored from the snapshot taken in
            // Recommend.
            m_isStamina = m_backupStamina;
            m_isTactices = m_backupTactics;
            
            TeamUtility.SetPartnerTeamData(teamData);
        }

		// ユーザの戦術変更をする場合
		if(in_isUser)
		{
			TeamUtility.SetAllUserPlayerData(in_players);
			// After the new team and players are applied, a total rarity above the user level's
			// max_rarity_cnt puts the backed-up team data back and shows a dialog. In that case
			// false is returned.
			if(TeamUtility.GetTotalRarity() > ManagerBase<TeamLevels, TeamLevelData>.Get(Singleton<GameStateManager>.Instance.User.Value.level).max_rarity_cnt)
			{
				// バックアップのデータを再設定
				TeamUtility.SetUserTeamData(backUp);
				// 変更できない旨ダイアログで告知
				SimpleDialogManager.Instance.PopUp(
					DialogParam.BUTTON_NUM.ONE,
					TextDataManagerBase<TextResources>.Change("TEAM_SET_RARITY_MAX_MESSAGE"),
					delegate () { SimpleDialogManager.Instance.Exit(); },
					null);
				return false;
			}
		}
		return true;
    }
}
