/*
 * Fills a match header with the user's team logo, team name and nickname, and optionally the
 * opponent's, the current quarter and both scores drawn as digit sprites. Index 0 of the logo,
 * name and nickname arrays belongs to the user and index 1 to the opponent. Init and the two
 * SetActive methods show or hide ActiveAccessObj entries 0, 1 and 2 as groups. Values are read
 * from GameStateManager only when Init runs, so the header stays unchanged until Init is called
 * again.
 */
using UnityEngine;

public class TeamNameAndScore : MonoBehaviour
{
	[SerializeField] private UITexture[] LogoArray;

	[SerializeField] private UILabel[] TeamNameArray;
	[SerializeField] private UILabel[] UserNameArray;

	[SerializeField] private UISprite[] UserScore;
	[SerializeField] private UISprite[] PartnerScore;
	[SerializeField] private UILabel QuarterLabel;

	[SerializeField] private GameObject[] ActiveAccessObj;

	[SerializeField] private UIPanel UsePanel;

	void Start()
	{
	
	}

	void Update()
	{
	
	}

	// ゲームスタートで初期化するものを集めた
	public void Init ( bool in_isPlayerOnly )
	{


		// データベースから自分のユーザーを取得
		var user = Singleton<GameStateManager>.Instance.User.Value;
		
		// Logos load in a coroutine at size 64, and the texture is assigned whenever loading
		// finishes, which can be after Init has returned.
		var originalTeam = DataBase.OriginalTeams.Get (user.original_team_id);

		// コールバックを追加する
		StartCoroutine(Singleton<CacheManager>.Instance.TeamLogo.LoadLogo(originalTeam.original_team_id, 64, (Texture2D tex) =>
		{
		    LogoArray[0].mainTexture = tex;
		}));


		TeamNameArray[0].text = DataBase.OriginalTeamNames.Change (user.original_team_id);

		UserNameArray[0].text = user.nickname;

		// 相手チームではなく個人名表示にする
		if( in_isPlayerOnly )
		{
			// Player-only mode hides the opponent and score groups and the quarter label, and
			// returns before any opponent or score data is read.
			ActiveAccessObj[1].SetActive( false );
			ActiveAccessObj[2].SetActive( false );
			QuarterLabel.enabled = false;
			return;
		}


		ActiveAccessObj[0].SetActive( true );
		ActiveAccessObj[1].SetActive( true );
		ActiveAccessObj[2].SetActive( true );

		var opponents = Singleton<GameStateManager>.Instance.OpponentUser;


		string qStr = string.Empty;
		// CurrentQuaterNumber values 0 to 3 pick the quarter text and 4 picks the overtime text;
		// any other value leaves the label empty.
		switch(Singleton<GameStateManager>.Instance.CurrentQuaterNumber)
		{
		case 0:
			qStr = DataBase.TextResources.Change("COMMON_FIRST_QUATER");
			break;
		case 1:
			qStr = DataBase.TextResources.Change("COMMON_SECOND_QUATER");
			break;
		case 2:
			qStr = DataBase.TextResources.Change("COMMON_THIRD_QUATER");
			break;
		case 3:
			qStr = DataBase.TextResources.Change("COMMON_FORTH_QUATER");
			break;
		case 4:
			qStr = DataBase.TextResources.Change("COMMON_OVERTIME");
			break;
		}
		QuarterLabel.enabled = true;
		QuarterLabel.text = qStr;



		int userScore = Singleton<GameStateManager>.Instance.UserScore;
		int partnerScore = Singleton<GameStateManager>.Instance.OpponentScore;

		// Each score is split into hundreds, tens and ones, each picking a digit sprite: a score
		// of 87 gives 0, 8 and 7, so the sprites are number_count_0, number_count_8 and
		// number_count_7.
		int hundred = userScore /100;
		int tmp = userScore % 100;

		int ten = tmp / 10;
		int one = tmp % 10;

		int[] array = {hundred, ten, one};

		for (int i = 0 ; i < 3 ; i++) {
			UserScore[i].spriteName = "number_count_"+array[i];	
		}


		hundred = partnerScore /100;
		tmp = partnerScore % 100;

		ten = tmp / 10;
		one = tmp % 10;

		array = new int[3]{hundred, ten, one};

		for (int i = 0 ; i < 3 ; i++) {
			PartnerScore[i].spriteName = "number_count_"+array[i];	
		}


		// ライバルチーム
		
		originalTeam = DataBase.OriginalTeams.Get (opponents.original_team_id);
		
		StartCoroutine(Singleton<CacheManager>.Instance.TeamLogo.LoadLogo(originalTeam.original_team_id, 64, (Texture2D tex) =>
		{
		    LogoArray[1].mainTexture = tex;
		}));
		
		TeamNameArray[1].text = DataBase.OriginalTeamNames.Change (opponents.original_team_id);
		
		UserNameArray[1].text = opponents.nickname;
	}

	public void SetActiveScore(bool active)
	{
		ActiveAccessObj[2].SetActive( active );
		QuarterLabel.enabled = active;
	}

	public void SetActiveTeamInfo(bool isOwn)
	{
		// Own and opponent info are shown one at a time: true shows group 0 and hides group 1, and
		// false does the reverse.
		ActiveAccessObj[0].SetActive( isOwn );
		ActiveAccessObj[1].SetActive( !isOwn );
	}
}
