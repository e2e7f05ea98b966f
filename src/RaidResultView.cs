/*
 * Runs the raid result screen from the boss result stored on the scene. Setup derives the stat
 * targets, the bonus badges and the damage per ball, then enters the Production view, whose
 * coroutine reveals the bonuses, counts the six stats up and fires balls from the m_BallEvents
 * timeline, each ball taking HP off the opponent gauge. A tap either skips straight to the final
 * state or moves the view on through Demolished or Continues to AwardPopup, where a dialog lists
 * merged rewards before GotoNext leaves the screen. The ball coroutines and the main routine
 * coordinate through m_skipped, m_ballFinishedCount and m_isBallShooting. Setup has to run first
 * because it allocates the ball and stats arrays that every later step reads.
 */
using DataBase;
using Network;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Util;

public class RaidResultView : MatchViewBase
{
    /// <summary>
    /// The standard "D" format prints integers as plain digits with no grouping, so 12345 shows as
    /// "12345".
    /// </summary>
    private static readonly string NumberFormat = "D";
    private static readonly int BALL_SHOOT_NUM = 2;
    /// <summary>
    /// The production coroutine sets IncreaseNumbers and then ShootBalls; only FinishProduction
    /// sets Finished, and OnClick and OnNext read it to choose between skipping and moving on.
    /// </summary>
    private enum ProductionStep { IncreaseNumbers = 0, ShootBalls, Finished, }
    /// <summary>
    /// The flow is Production, then Demolished when the final HP is 0 or less, or Continues
    /// otherwise; both lead to AwardPopup.
    /// </summary>
    private enum RaidResultViewType { Production = 0, Demolished, Continues, AwardPopup, Finished, }
    /// <summary>
    /// The index order must match m_statsPoints built in Setup and m_statsLabels, and a ball
    /// event's stats value also picks its ball container and launch lane.
    /// </summary>
    private enum StatsType { TotalPower = 0, Points, Rebounds, Assists, Blocks, Steals, MAX, }

    /// <summary>
    /// This is a value type kept in an array, so CurrentNumber is written through m_statsPoints[i];
    /// a copy taken into a local would leave the stored entry unchanged.
    /// </summary>
    struct PointValues
    {
        public int InitialNumber { get; set; }
        public int FinalNumber { get; set; }
        public int CurrentNumber { get; set; }
    }

    [Serializable]
    class BallEventData
    {
        /// <summary>
        /// Seconds after the ShootBalls step starts. The scan stops at the first event still in the
        /// future, so entries must be in ascending time order.
        /// </summary>
        public float time;
        public StatsType stats;
    }

    RaidResultViewType m_viewType;
    ProductionStep m_productionStep;
    bool m_skipped;
    /// <summary>
    /// Once set, the current-HP part of the HP label is drawn in m_damagedLeftColor. It is set by
    /// the first ball that lands, or by a skip.
    /// </summary>
    bool m_damaged;
    int m_maxHp;
    /// <summary>
    /// This is the HP value being animated. It starts at m_initialLeftHp and each landed ball
    /// lowers it by m_damagePerBall.
    /// </summary>
    int m_currentLeftHp;
    int m_initialLeftHp;
    int m_finalLeftHp;
    PointValues[] m_statsPoints;
    long m_raidPoint;
    int m_totalDamage;
    /// <summary>
    /// Set in Setup from the HP difference. FinishProduction always snaps the gauge to
    /// m_finalLeftHp, so any rounding left over by the balls does not show at the end.
    /// </summary>
    int m_damagePerBall;
    bool m_clutchTimeBonusExists;

    [HeaderAttribute("---------- UI ----------")]
    [SerializeField]
    BoxCollider m_tapCollider;
    [SerializeField]
    bool m_canClick = false;

    /// <summary>
    /// The setter also turns the tap collider on or off, so taps are blocked at the collider and
    /// not only by the flag.
    /// </summary>
    public bool CanClick
    {
        get { return m_canClick; }
        set { m_canClick = value; m_tapCollider.enabled = value; }
    }

    [SerializeField]
    GameObject m_playDataGroup;
    [SerializeField]
    GameObject m_opponentStatusGroup;
    [SerializeField]
    GameObject m_winGroup;
    /// <summary>
    /// Filled on the first Setup, inactive children included, and reused on later calls.
    /// </summary>
    UITweener[] m_tweens;

    [SerializeField]
    UILabel m_totalDamageLabel;

    [HeaderAttribute("--- スタッツ情報表示 ---")]
    [SerializeField]
    UILabel[] m_statsLabels = new UILabel[(int)StatsType.MAX];
    [SerializeField]
    Color32 m_damagedLeftColor = new Color32(0xff, 0x66, 0x66, 0xff);

    [HeaderAttribute("--- レイドボーナス ---")]
    [SerializeField]
    UISprite m_clutchTimeBonusSprite;
    [SerializeField]
    UILabel m_clutchTimeBonusLabel;
    [SerializeField]
    UISprite m_winBonusSprite;
    [SerializeField]
    UILabel m_winBonusValueLabel;

    [HeaderAttribute("--- 相手チームの情報表示")]
    [SerializeField]
    UILabel m_opponentNameLabel;
    [SerializeField]
    UILabel m_opponentLevelLabel;
    [SerializeField]
    UITexture m_opponentBanner;
    [SerializeField]
    UILabel m_opponentHpLabel;
    [SerializeField]
    UISprite m_opponentHpGauge;
    /// <summary>
    /// The gauge's parent is what shakes on each hit, and m_opponentHpPosition is its resting
    /// position, restored after each shake.
    /// </summary>
    Transform m_opponentHpTransform;
    Vector3 m_opponentHpPosition = Vector3.zero;
    /// <summary>
    /// The full gauge width is read once from the sprite, so a later Setup does not pick up a width
    /// that SetLeftHp has already shrunk.
    /// </summary>
    int m_opponentHpGaugeMaxLength;

    [HeaderAttribute("--- スタッツ演出 ---")]
    float m_bonusBigDuration = 0.05f;
    float m_bonusWaitDuration = 0.5f;
    float m_increaseDuration = 0.5f;

    [HeaderAttribute("--- ボール演出 ---")]
    [SerializeField]
    BallEventData[] m_BallEvents = new BallEventData[12];
    [SerializeField]
    [HeaderAttribute("ボールの最大の高さ")]
    float m_ballHeight = 3f;
    [SerializeField]
    [HeaderAttribute("ボールが投げられてからゲージに届くまでの時間")]
    float m_ballTime = 0.7f;
    /// <summary>
    /// Each ball starts in its stat's lane (x set per stat) and lands at a random x between
    /// m_ballEndMinX and m_ballEndMaxX.
    /// </summary>
    Vector3 m_ballStart = new Vector3(0f, -1f, 0f);
    Vector3 m_ballEnd = new Vector3(0f, -0.7f, 3f);
    float m_ballEndMinX = -1f;
    float m_ballEndMaxX = 1f;
    [SerializeField]
    [HeaderAttribute("ゲージにボールが当たった時の揺れ幅 係数")]
    int m_gaugeShakeWidth = 5;
    [SerializeField]
    [Range(0, 10)]
    [HeaderAttribute("1つのスタッツにつき、ボールを投げる回数")]
    int m_throwCount = 3;

    [SerializeField]
    [HeaderAttribute("攻撃演出用のボール")]
    GameObject[] m_ballsContainer;
    /// <summary>
    /// Child 0 of each container is the mesh, given a random spin at launch, while the container
    /// itself follows the flight path.
    /// </summary>
    Transform[] m_balls;
    /// <summary>
    /// One flag per container, so a new shot on a container that is still flying waits until the
    /// earlier ball finishes.
    /// </summary>
    bool[] m_isBallShooting;
    /// <summary>
    /// Incremented by each ball that finishes without being skipped; the main routine waits until
    /// it reaches m_BallEvents.Length.
    /// </summary>
    int m_ballFinishedCount;
    IEnumerator m_productionRoutine;

    [SerializeField]
    Camera m_perspectiveCamera;
    [SerializeField]
    Camera m_orthographicCamera;

    [SerializeField]
    [HeaderAttribute("ボールが当たった時に表示するエフェクト")]
    GameObject[] m_ballHitEffects;
    /// <summary>
    /// Round-robin cursor into m_ballHitEffects, so back-to-back hits use different effect objects.
    /// </summary>
    int m_ballHitEffectIndex;

    int m_clutchTimeBonusNumber;
    bool m_winBonusExists;
    /// <summary>
    /// Set by CloseAwardPopup; ExecuteResultProduction polls it to wait for the dialog.
    /// </summary>
    bool m_isDialogClosed;

    public override IEnumerator Setup()
    {
        // These constants are percentages and are divided by 100 where they are applied.
        int DamageClutchTimeRate = ManagerBase<GameConstants, GameConstantData>.Get("RAID_DAMAGE_CLUTCHTIME_RATE").intValue;
        int DamageMatchWinRate = ManagerBase<GameConstants, GameConstantData>.Get("RAID_DAMAGE_MATCH_WIN_RATE").intValue;
        int DamageMatchLoseRate = ManagerBase<GameConstants, GameConstantData>.Get("RAID_DAMAGE_MATCH_LOSE_RATE").intValue;

        if (m_opponentHpGaugeMaxLength == 0)
        {
            var gauge = m_opponentHpGauge;
            m_opponentHpGaugeMaxLength = gauge.width;
        }
        // The gauge's parent is cached so that hits shake the whole HP block and the rest position
        // can be put back afterwards.
        m_opponentHpTransform = m_opponentHpGauge.transform.parent;
        m_opponentHpPosition = m_opponentHpTransform.localPosition;

        m_balls = new Transform[m_ballsContainer.Length];
        for (var i = 0; i < m_ballsContainer.Length; i++)
        {
            m_balls[i] = m_ballsContainer[i].transform.GetChild(0);
            m_balls[i].gameObject.SetActive(true);
        }
        m_isBallShooting = new bool[m_ballsContainer.Length];
        for (var i = 0; i < m_isBallShooting.Length; i++)
        {
            m_isBallShooting[i] = false;
        }

        // Every tween is reset and re-enabled so the screen's intro animations replay each time
        // Setup runs.
        if (m_tweens == null)
        {
            m_tweens = GetComponentsInChildren<UITweener>(true);
        }
        for (var i = 0; i < m_tweens.Length; ++i)
        {
            var tw = m_tweens[i];
            tw.ResetToBeginning();
            tw.enabled = true;
        }

        var result = scene.UserRaidBossResult;
        // Only the first entry of stats_list is read.
        var resultStats = result.stats_list[0];

        m_maxHp = result.max_hp;
        m_initialLeftHp = result.begin_match_hp;
        m_finalLeftHp = result.save_match_hp;

        // A tie does not count as a win, so it gets the lose rate and no win badge.
        m_winBonusExists = resultStats.opponent_score < resultStats.my_score;

        // Integer math truncates: 3 clutch times at a rate of 50 give 150 / 100 = 1, and 1 at 50
        // gives 0, which hides the badge.
        m_clutchTimeBonusNumber = resultStats.clutch_time_cnt * DamageClutchTimeRate / 100;
        m_clutchTimeBonusExists = 0 < m_clutchTimeBonusNumber;
        m_clutchTimeBonusLabel.text = m_clutchTimeBonusNumber.ToString(NumberFormat);

        m_raidPoint = result.raid_point;

        m_totalDamage = resultStats.add_damage;
        m_totalDamageLabel.text = m_totalDamage.ToString(NumberFormat);

        var winRate = m_winBonusExists ? DamageMatchWinRate : DamageMatchLoseRate;
        // For example, team_power 2000 with winRate 150 makes total power count up from 2000 to
        // 3000, while the other five stats count up from 0.
        m_statsPoints = new[]
        {
            new PointValues { InitialNumber = resultStats.team_power, FinalNumber = resultStats.team_power * winRate / 100 },
            new PointValues { InitialNumber = 0, FinalNumber = resultStats.point },
            new PointValues { InitialNumber = 0, FinalNumber = resultStats.rebound },
            new PointValues { InitialNumber = 0, FinalNumber = resultStats.assist },
            new PointValues { InitialNumber = 0, FinalNumber = resultStats.block },
            new PointValues { InitialNumber = 0, FinalNumber = resultStats.steal },
        };
        // winRate is shown as a multiplier, for example 150 becomes 1.5.
        m_winBonusValueLabel.text = string.Format(
            TextDataManagerBase<TextResources>.Change("COMMON_COUNT"), winRate * 0.01f);

        m_opponentNameLabel.text = TextDataManagerBase<RaidTeamNames>.Change(scene.UserRaidBossResult.raid_group_id);

        m_opponentLevelLabel.text = TextDataManagerBase<TextResources>.Change("COMMON_LV")
            + result.level.ToString(NumberFormat);


        // The global menu and the raid effect stay hidden while this screen is shown; GotoNext
        // restores both.
        GrandMenuManager.Instance.SetAllActive(false);
        scene.ShowRaidEffect = false;
        // Hidden here and only revealed by the production (badges) or by FinishProduction (total
        // damage).
        m_clutchTimeBonusSprite.gameObject.SetActive(false);
        m_winBonusSprite.gameObject.SetActive(false);
        m_totalDamageLabel.gameObject.SetActive(false);

        m_productionStep = ProductionStep.IncreaseNumbers;

        // ボール 1つあたりのダメージ
        m_damagePerBall = (m_initialLeftHp - m_finalLeftHp) / (6 /* (1 スタッツ演出) x 6 */ * m_throwCount);

        // The boss banner is loaded before Production starts, so it is ready when the animation
        // begins.
        yield return StartCoroutine(scene.SetupBossBanner(m_opponentBanner));
        ChangeView(RaidResultViewType.Production);
    }

    /// <summary>
    /// Back goes to the dialog when one is open, closing it and releasing the award coroutine;
    /// otherwise it acts like a tap.
    /// </summary>
    public override void Back()
    {
        if (DialogManager.mActive)
        {
            // 結果ポップアップ
            CloseAwardPopup();
        }
        else
        {
            OnClick();
        }
    }

    public void OnClick()
    {
        // A tap during the running production skips it once. After that, productionStep is
        // Finished, so the next taps advance the view.
        if (!m_skipped && m_viewType == RaidResultViewType.Production
            && m_productionStep != ProductionStep.Finished)
        {
            Debug.Log("画面タップしたのでスキップ処理");
            m_skipped = true;
            SkipProduction();
        }
        else
        {
            OnNext();
        }
    }

    /// <summary>
    /// In Production nothing happens until the step is Finished, so a stray call while the
    /// animation runs is ignored.
    /// </summary>
    public void OnNext()
    {
        switch (m_viewType)
        {
            default: Debug.LogError("Invalid view type: " + m_viewType); break;
            case RaidResultViewType.Production:
                if (m_productionStep == ProductionStep.Finished)
                {
                    if (0 < m_finalLeftHp)
                    {
                        ChangeView(RaidResultViewType.Continues);
                    }
                    else
                    {
                        ChangeView(RaidResultViewType.Demolished);
                    }
                    HideAllBallEffects();
                }
                break;

            // Demolished falls through to the same transition as Continues.
            case RaidResultViewType.Demolished: // No break
            case RaidResultViewType.Continues:
                ChangeView(RaidResultViewType.AwardPopup);
                break;

            case RaidResultViewType.AwardPopup:
                GotoNext();
                break;
        }
    }

    /// <summary>
    /// Called once per landed ball; the label and gauge are redrawn from the running total.
    /// </summary>
    public void Damage(int damageValue)
    {
        m_currentLeftHp -= damageValue;
        SetLeftHp(m_currentLeftHp, m_maxHp);
    }

    /// <summary>
    /// Clears the skip flag and hit count so the next showing of this screen starts a fresh
    /// production.
    /// </summary>
    void Reset()
    {
        m_skipped = false;
        m_ballFinishedCount = 0;
    }

    void ChangeView(RaidResultViewType nextViewType)
    {
        m_viewType = nextViewType;
        Debug.Log(nextViewType);

        // Input is disabled on each change, and each view turns it back on only when it is ready
        // for a tap.
        CanClick = false;
        switch (m_viewType)
        {
            default: Debug.LogError("Invalid view type: " + m_viewType); break;
            case RaidResultViewType.Production:
                // 演出
                m_currentLeftHp = m_initialLeftHp;
                SetLeftHp(m_initialLeftHp, m_maxHp);
                RefreshStatsPointsToInitial();
                m_playDataGroup.SetActive(true);
                m_opponentStatusGroup.SetActive(true);
                m_winGroup.SetActive(false);
                BeginProduction();
                break;

            case RaidResultViewType.Demolished:
                // 一週間お疲れさまでした、敵チーム撃破
                m_currentLeftHp = m_finalLeftHp;
                SetLeftHp(m_finalLeftHp, m_maxHp);
                m_playDataGroup.SetActive(false);
                m_opponentStatusGroup.SetActive(true);
                m_winGroup.SetActive(true);
                SoundManager.Instance.PlaySe(SOUND_LIST.SE.CHEER_WIN.GetLabel());
                CanClick = true;
                break;

            case RaidResultViewType.Continues:
                // Continues has no screen of its own and chains straight on, so m_viewType ends up
                // as AwardPopup.
                ChangeView(RaidResultViewType.AwardPopup);
                break;

            case RaidResultViewType.AwardPopup:
                // That coroutine ends by calling OnNext, which in AwardPopup leads to GotoNext.
                StartCoroutine(ExecuteResultProduction());
                break;

            case RaidResultViewType.Finished:
                break;
        }
    }

    /// <summary>
    /// Stores the shown value and writes the matching label, keeping both in step.
    /// </summary>
    void SetupStatsPoint(int statsIndex, int value)
    {
        m_statsPoints[statsIndex].CurrentNumber = value;
        m_statsLabels[statsIndex].text = value.ToString(NumberFormat);
    }

    void RefreshStatsPointsToInitial()
    {
        for (var i = 0; i < m_statsPoints.Length; ++i)
        {
            SetupStatsPoint(i, m_statsPoints[i].InitialNumber);
        }
    }

    void RefreshStatsPointsToFinal()
    {
        for (var i = 0; i < m_statsPoints.Length; ++i)
        {
            SetupStatsPoint(i, m_statsPoints[i].FinalNumber);
        }
    }

    /// <summary>
    /// Leaves the screen: the menu and raid effect come back, then Reset clears the production
    /// flags.
    /// </summary>
    void GotoNext()
    {
        scene.ShowRaidEffect = true;
        GrandMenuManager.Instance.SetAllActive(true);

        Reset();

        // レイドボスが逃げた場合は、敵発見に遷移
        if (scene.IsRaidBossEscaped || (m_finalLeftHp <= 0 && scene.UserRaidBossNext != null))
        {
            bool isSet = scene.GetView<RaidAppearView>().FromResult = true;
            scene.PrevView<RaidAppearView>();
        }
        else
        {
            scene.PrevView<MatchDetailView>();
        }
    }

    void SetLeftHp(int current, int max)
    {
        // Builds NGUI label color markup: for example, the damaged color (255,102,102) packs to
        // 0xff6666 and gives "[ff6666]7000[-] / 10000".
        var corlor = m_damaged ? m_damagedLeftColor : (Color32)Color.white;
        var hexColor = ((corlor.r << 16) | (corlor.g << 8) | corlor.b).ToString("x6");
        m_opponentHpLabel.text = string.Format("[" + hexColor + "]{0:" + NumberFormat + "}[-] / {1:" + NumberFormat + "}", current, max);

        // ゲージの長さを HP に比例させる
        var p = (current * 100 / max);
        m_opponentHpGauge.width = (m_opponentHpGaugeMaxLength * p / 100);

        // HP が 0 ならゲージを非表示に
        m_opponentHpGauge.gameObject.SetActive(0 < current);
    }

    IEnumerator ExecuteProductionRoutine()
    {
        Debug.Log("演出中...");

        // Input stays off for the first two seconds, so a skip is only possible after that.
        yield return new WaitForSeconds(2f);
        CanClick = true;

        SoundManager.Instance.PlaySe(SOUND_LIST.SE.RAID_MULTIPLY_VALUE.GetLabel());

        // 控えめ輝く追加 < 倍率 見やすく発表
        if (m_clutchTimeBonusExists)
        {
            var sprite = m_clutchTimeBonusSprite.gameObject;
            var t = sprite.transform;
            t.localScale = Vector3.zero;
            sprite.SetActive(true);
            TweenScale.Begin(sprite, m_bonusBigDuration, Vector3.one * 2f);
            yield return new WaitForSeconds(m_bonusBigDuration);
            TweenScale.Begin(sprite, m_bonusBigDuration, Vector3.one);
            yield return new WaitForSeconds(m_bonusBigDuration + m_bonusWaitDuration);
        }

        if (m_winBonusExists)
        {
            var sprite = m_winBonusSprite.gameObject;
            var t = sprite.transform;
            t.localScale = Vector3.zero;
            sprite.SetActive(true);
            TweenScale.Begin(sprite, m_bonusBigDuration, Vector3.one * 2f);
            yield return new WaitForSeconds(m_bonusBigDuration);
            TweenScale.Begin(sprite, m_bonusBigDuration, Vector3.one);
            yield return new WaitForSeconds(m_bonusBigDuration + m_bonusWaitDuration);
        }


        // Counts every stat from initial to final over m_increaseDuration. Yielding the enum, like
        // any plain object, waits one frame.
        m_productionStep = ProductionStep.IncreaseNumbers;
        float passedDuration = 0f;
        while (passedDuration < m_increaseDuration)
        {
            var progress = passedDuration / m_increaseDuration;
            for (var i = 0; i < m_statsPoints.Length; i++)
            {
                var value = (int)Lerp.Linear(progress, m_statsPoints[i].InitialNumber, m_statsPoints[i].FinalNumber);
                SetupStatsPoint(i, value);
            }
            yield return m_productionStep;
            passedDuration += Time.deltaTime;
        }
        // The loop ends before progress reaches 1, so the final values are set explicitly.
        RefreshStatsPointsToFinal();

        m_productionStep = ProductionStep.ShootBalls;
        var elapsedTime = 0f;
        int currentCheckIndex = 0;
        // Each frame fires every due event from currentCheckIndex onward and stops at the first
        // future one. With times 0, 0.2, 0.2 and 0.5, a frame at 0.25 fires both 0.2 entries and
        // moves the index to 3.
        while (currentCheckIndex < m_BallEvents.Length)
        {
            for (var i = currentCheckIndex; i < m_BallEvents.Length; ++i)
            {
                if (m_BallEvents[i].time <= elapsedTime)
                {
                    // ボール使用状況に関わらず、強制的に射出
                    var statsIndex = (int)m_BallEvents[i].stats;
                    var startPos = m_ballStart;
                    // Lanes are 0.6 apart, from x = -1.2 for total power to x = 1.8 for steals.
                    startPos.x = -1.2f + statsIndex * 0.6f;
                    var endPos = m_ballEnd;
                    endPos.x = UnityEngine.Random.Range(m_ballEndMinX, m_ballEndMaxX);
                    // The stat index also picks the ball container, so m_ballsContainer needs an
                    // entry for each stat that has events.
                    StartCoroutine(ShootBall(statsIndex, startPos, endPos));
                    currentCheckIndex = i + 1;
                    continue;
                }
                break;
            }

            elapsedTime += Time.deltaTime;
            yield return null;

            // The balls are separate coroutines that read m_skipped themselves. This routine ends
            // on a skip, and SkipProduction then finishes the screen.
            if (m_skipped)
            {
                yield break;
            }
        }

        // Waits until every fired ball has landed and finished its shake.
        while (m_ballFinishedCount < m_BallEvents.Length)
        {
            if (m_skipped)
            {
                yield break;
            }
            yield return null;
        }

        Debug.Log("演出終わり");
        FinishProduction();
        m_productionRoutine = null;
    }

    /// <summary>
    /// Raises the midpoint by height: start (0,-1,0), end (0.5,-0.7,3) and height 3 give (0.25,
    /// 2.15, 1.5), which is passed to the Bezier helper together with start and end.
    /// </summary>
    Vector3 GetBezierPosition(Vector3 start, Vector3 end, float height)
    {
        return start + (end - start) * 0.5f + new Vector3(0, height, 0);
    }

    /// <summary>
    /// Flies one ball for m_ballTime seconds. On landing it plays the hit effect, applies
    /// m_damagePerBall and shakes the gauge, then frees the container and adds to the finished
    /// count.
    /// </summary>
    IEnumerator ShootBall(int ballIndex, Vector3 startPos, Vector3 endPos)
    {
        var ball = m_ballsContainer[ballIndex];
        var mesh = m_balls[ballIndex];

        // If this container is still busy, the error is logged and the new shot waits for it, so
        // no hit is dropped.
        if (m_isBallShooting[ballIndex])
        {
            Debug.LogError("前に射出したボールがまだ消えていません");
            while (m_isBallShooting[ballIndex])
            {
                yield return null;
            }
        }
        m_isBallShooting[ballIndex] = true;

        ball.SetActive(true);

        SoundManager.Instance.PlaySe(SOUND_LIST.SE.GOAL_SHOT.GetLabel());

        float passedTime = 0f;
        mesh.transform.eulerAngles = new Vector3(
            UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360));
        Vector3 bezierPosition = GetBezierPosition(startPos, endPos, m_ballHeight);
        while (passedTime < m_ballTime)
        {
            if (m_skipped)
            {
                break;
            }

            float ratio = passedTime / m_ballTime;
            ball.transform.position = Util.Lerp.BezierCurveQuad(ratio, startPos, endPos, bezierPosition);
            // Across the flight the ball turns 720 degrees about -X (two full turns), on top of
            // the random start angle given to the mesh.
            ball.transform.localRotation = Quaternion.AngleAxis(360f * ratio * 2f, new Vector3(-1f, 0f, 0f));
            yield return null;
            passedTime += Time.deltaTime;
        }

        // The ball is hidden whether it landed or was skipped.
        ball.SetActive(false);

        m_damaged = true;

        // On a skip the ball leaves its flag and the finished count untouched, because
        // SkipProduction finishes the production itself.
        if (m_skipped)
        {
            yield break;
        }

        SoundManager.Instance.PlaySe(SOUND_LIST.SE.RAID_ATTACK.GetLabel());

        if (0 < m_ballHitEffects.Length)
        {
            var fx = m_ballHitEffects[m_ballHitEffectIndex];
            // With three effects the order is 0, 1, 2, 0 and so on.
            m_ballHitEffectIndex = (m_ballHitEffectIndex + 1) % m_ballHitEffects.Length;
            foreach (var tw in fx.GetComponentsInChildren<UITweener>(true))
            {
                tw.ResetToBeginning();
                tw.enabled = true;
            }
            // The hit effect belongs to the 2D UI, so the 3D landing point is moved into the
            // orthographic camera's space.
            fx.transform.position = Convert3dTo2d(endPos);
            fx.SetActive(true);
        }

        Damage(m_damagePerBall);

        var pos = m_opponentHpPosition;
        for (var i = 0; i < 5; i++)
        {
            if (m_skipped)
            {
                break;
            }
            // The shake range shrinks every frame, ending at one times m_gaugeShakeWidth.
            var w = (5 - i) * m_gaugeShakeWidth;
            var shaked_pos = pos + new Vector3(UnityEngine.Random.Range(-w, w), UnityEngine.Random.Range(-w, w), 0f);
            m_opponentHpTransform.localPosition = shaked_pos;

            yield return null;
        }
        // The rest position is restored even when the shake is cut short by a skip.
        m_opponentHpTransform.localPosition = pos;

        if (m_skipped)
        {
            yield break;
        }

        m_isBallShooting[ballIndex] = false;

        m_ballFinishedCount++;
    }

    Vector3 Convert3dTo2d(Vector3 position3d)
    {
        // 撃破エフェクトの出現場所は変わってしまうのでこの変換はローカル限定
        var temp = m_perspectiveCamera.WorldToViewportPoint(position3d);
        return m_orthographicCamera.ViewportToWorldPoint(temp);
    }

    void BeginProduction()
    {
        // Stops a routine that is still running, so two productions never drive the same labels
        // and balls.
        if (m_productionRoutine != null)
        {
            StopCoroutine(m_productionRoutine);
        }
        m_productionRoutine = ExecuteProductionRoutine();
        StartCoroutine(m_productionRoutine);
    }

    void SkipProduction()
    {
        if (m_productionRoutine != null)
        {
            // Only the main routine is stopped; balls in flight see m_skipped and stop on their
            // next frame.
            StopCoroutine(m_productionRoutine);
            m_productionRoutine = null;
        }

        m_damaged = true;
        RefreshStatsPointsToFinal();
        HideAllBallEffects();
        FinishProduction();
    }

    void FinishProduction()
    {
        // HP, the total damage and the step are set to their end state whether the production
        // ended normally or by a skip.
        m_currentLeftHp = m_finalLeftHp;
        SetLeftHp(m_finalLeftHp, m_maxHp);
        m_totalDamageLabel.gameObject.SetActive(true);
        m_productionStep = ProductionStep.Finished;
        CanClick = true;

        // m_balls and m_ballsContainer have the same length, so every container is hidden.
        for (var i = 0; i < m_balls.Length; i++)
        {
            m_ballsContainer[i].SetActive(false);
        }
    }

    void HideAllBallEffects()
    {
        for (var i = 0; i < m_ballHitEffects.Length; i++)
        {
            //ということで、ボール撃破エフェクト消す
            m_ballHitEffects[i].SetActive(false);
        }
    }

    /// <summary>
    /// 一週間の成果発表と結果ダイアログ
    /// </summary>
    IEnumerator ExecuteResultProduction()
    {
        // Input stays off until the award dialog closes and the screen moves on.
        CanClick = false;

        // レイド報酬
        {
            AwardData[] awards = scene.RaidAwards;
            
            // With no raid points and no awards, no dialog appears and the screen moves straight
            // on.
            bool raidPointExists = 0 < m_raidPoint;
            bool raidAwardExists = (awards != null && 0 < awards.Length);

            if (raidPointExists || raidAwardExists)
            {
                var m = new StringBuilder();
                m.AppendLine(TextDataManagerBase<TextResources>.Change("RAID_CLEAR_GETITEM_MESSAGE"));

                if (raidPointExists)
                {
                    m.Append(TextDataManagerBase<TextResources>.Change("RAID_BOSS_TOTAL_FAN"));
                    m.Append(" ");
                    m.Append(m_raidPoint.ToString(NumberFormat));
                    m.Append(TextDataManagerBase<TextResources>.Change("COMMON_POINTS_ENGLISH"));
                    m.AppendLine();
                }

                if (raidAwardExists)
                {
                    m.Append(GetAwardsString(MergeAwards(awards)));
                }
                
                // The contribution rewards are added only when this constant is non-zero.
                if (ManagerBase<GameConstants, GameConstantData>.Get("RAID_POINT_VISIBLE_FLAG").intValue != 0)
                {
                    // レイド貢献報酬
                    AwardData[] pointAwards = scene.RaidPointAwards;
                    if (pointAwards != null && 0 < pointAwards.Length)
                    {
                        m.AppendLine();
                        m.AppendLine(TextDataManagerBase<TextResources>.Change("RAID_POINT_DIALOG_MESSAGE"));
                        m.Append(GetAwardsString(MergeAwards(pointAwards)));
                    }
                }

                // Cleared before the popup opens. The dialog's callback and Back both set it again
                // through CloseAwardPopup.
                m_isDialogClosed = false;
                var title = TextDataManagerBase<TextResources>.Change("RAID_CLEAR_GETITEM_TITLE");
                var message = m.ToString();
                DialogManager.Instance.PopUp(
                    DialogParam.BUTTON_NUM.ONE, DialogParam.WINDOW_ANIM.NO,
                    title, message, CloseAwardPopup, null);

                while (!m_isDialogClosed)
                {
                    yield return null;
                }
            }
        }

        // OnNext in AwardPopup calls GotoNext.
        OnNext();
    }

    /// <summary>
    /// Closes the dialog and releases the wait loop in ExecuteResultProduction.
    /// </summary>
    void CloseAwardPopup()
    {
        DialogManager.Instance.Exit();
        m_isDialogClosed = true;
    }

    /// <summary>
    /// Groups entries by player_id when it is non-zero, otherwise by item_id, and adds up their
    /// counts in order of first appearance. For example, item 5 ×2, item 5 ×3 and player 9 ×1
    /// become item 5 ×5 and player 9 ×1.
    /// </summary>
    AwardData[] MergeAwards(AwardData[] source)
    {
        if (source == null)
        {
            return null;
        }

        var result = new List<AwardData>();
        for (var i = 0; i < source.Length; ++i)
        {
            var anAward = source[i];

            AwardData resultData = null;
            if (anAward.player_id != 0)
            {
                resultData = result.Select(n => n).FirstOrDefault(n => n.player_id == anAward.player_id);
            }
            else
            {
                resultData = result.Select(n => n).FirstOrDefault(n => n.item_id == anAward.item_id);
            }

            // Counts are added only to the new copies, so the caller's source entries keep their
            // own values.
            if (resultData != null)
            {
                // 数量をマージ
                resultData.cnt += anAward.cnt;
            }
            else
            {
                // なければ追加
                // 参照を直接追加するとデータが壊れるので注意
                result.Add(new AwardData()
                {
                    player_id = anAward.player_id,
                    item_id = anAward.item_id,
                    cnt = anAward.cnt,
                });
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Writes one line per award: a player gets name, season, rarity color, star count and a
    /// closing color tag, an item gets its name, and both end with the count.
    /// </summary>
    string GetAwardsString(AwardData[] awards)
    {
        if (awards == null)
        {
            return string.Empty;
        }

        var awardsList = awards.ToArray();
        var format = TextDataManagerBase<TextResources>.Change("COMMON_COUNT");
        var sb = new StringBuilder();
        for (var i = 0; i < awardsList.Length; ++i)
        {
            var anAward = awardsList[i];

            // player / item で名前生成方法が異なる
            if (anAward.player_id != 0)
            {
                // The player record supplies the season and the rarity_id used for the star count.
                var p = ManagerBase<Players, PlayerData>.Get(anAward.player_id);
                sb.Append(PlayerNames.ChangeFromPlayerId(anAward.player_id));
                sb.AppendFormat(
                    TextDataManagerBase<TextResources>.Change("COMMON_PLAYERS_SEASON"),
                    p.season
                    );

                // 絶対などは識別できないので付ける
                sb.Append(PlayerDataUtility.GetPlayerRarityColorString(anAward.player_id));

                var rarity = ManagerBase<Rarities, RarityData>.Get(p.rarity_id).rarity;
                sb.AppendFormat(
                    TextDataManagerBase<TextResources>.Change("COMMON_STAR_NUMBER"),
                    rarity);
                sb.Append("[-]");
            }
            else
            {
                sb.Append(TextDataManagerBase<ItemNames>.Change(anAward.item_id));
            }

            // 数量付ける
            sb.AppendFormat(format, anAward.cnt);
            sb.AppendLine();
        }
        return sb.ToString();
    }
}
