/*
 * Shared loader settings: the first column that holds region labels in text tables, the flags that
 * text lookup reads, file-name format strings, and two lists of manager types. The manager types
 * are held as Type objects rather than instances.
 */
using System;

namespace DataBase
{
    public static class DataDefine
    {
        /// <summary>
        /// TextData.MakeData starts scanning region headers at this column index. Columns 0 and 1
        /// are never read as labels.
        /// </summary>
        public const int RegionStartColumn = 2;

        public readonly static bool IsUseLocal = false;
        /// <summary>
        /// When true, TextDataManagerBase.Change checks ContainsId first and returns the key itself
        /// for a missing entry. When false, Change calls Get directly.
        /// </summary>
        public readonly static bool IsNoTextError = true;
        /// <summary>
        /// This flag is read only inside the missing-key branch of Change. When true, that branch
        /// logs a Unity warning naming the key.
        /// </summary>
        public readonly static bool IsNoTextWarning = true;

        public readonly static bool IsDumpAfterSetup = false;

        /// <summary>
        /// A composite format string. For example, string.Format with "skills" yields
        /// "DataBase/skills.csv".
        /// </summary>
        public readonly static string RESOURCE_NAME = "DataBase/{0}.csv";
        /// <summary>
        /// With the same placeholder, "skills" yields "skills.db".
        /// </summary>
        public readonly static string SAVE_NAME = "{0}.db";

        /// <summary>
        /// Lists manager classes as Type objects, so nothing here constructs them. Text managers
        /// such as SkillNames sit in the same list as record managers such as Skills and
        /// TextResources.
        /// </summary>
        public static Type[] AllMasterDataManager = new Type[]{
              typeof(TextResources)
            , typeof(GameConstants)
            , typeof(AssetBundles)
            , typeof(DailyLoginBonuses)
            , typeof(FoulTroubles)
            , typeof(FreeThrowParams)
            , typeof(Items)
            , typeof(OriginalTeams)
            , typeof(PersonalTrainingAutos)
            , typeof(PersonalTrainingCampaigns)
            , typeof(PersonalTrainingScaleAutos)
            , typeof(PersonalTrainingScales)
            , typeof(PersonalTrainingScoreExps)
            , typeof(PersonalTrainings)
            , typeof(PlayerLevels)
            , typeof(PlayerTypes)
            , typeof(Players)
            , typeof(QuestAwards)
            , typeof(QuestGroupAwards)
            , typeof(QuestGroups)
            , typeof(QuestTeams)
            , typeof(Quests)
            , typeof(Rarities)
            , typeof(SetPlays)
            , typeof(SkillSets)
            , typeof(Skills)
            , typeof(TacticsWeights)
            , typeof(Tactics)
            , typeof(TeamLevels)
            , typeof(Tiredness)
            , typeof(Uniforms)
            , typeof(Missions)
            , typeof(BeginnerLoginBonuses)
            , typeof(GreetingMessages)
            , typeof(ItemDescriptions)
            , typeof(ItemNames)
            , typeof(ItemSummaries)
            , typeof(OriginalTeamNames)
            , typeof(PlayerNames)
            , typeof(PlayerTypeNames)
            , typeof(QuestGroupNames)
            , typeof(QuestNames)
            , typeof(SetPlayNames)
            , typeof(SkillNames)
            , typeof(TacticsDescriptions)
            , typeof(TacticsNames)
            , typeof(LastActionNames)
            , typeof(MissionTitles)
        };

        /// <summary>
        /// A second list, separate from AllMasterDataManager. It mixes record managers such as
        /// SpecialQuests with text managers such as ShopItemNames, and no type appears in both
        /// lists.
        /// </summary>
        public static Type[] AllOperationDataManager = new Type[]{
            typeof(ChampionshipCategories)
            , typeof(Banners)
            , typeof(SpecialMatches)
            , typeof(SpecialMatchTeams)
            , typeof(RaidPointAwards)
            , typeof(RaidTeams)
            , typeof(RaidPlayers)
            , typeof(RaidRankingAwards)
            , typeof(RaidKillerPlayers)
            , typeof(ChampionshipNames)
            , typeof(DeliveryBoxReasons)
            , typeof(DeliveryCampaignNames)
            , typeof(DraftNames)
            , typeof(ShopItemDescriptions)
            , typeof(ShopItemNames)
            , typeof(ShopItemSummaries)
            , typeof(ShopIapPointDescriptions)
            , typeof(ShopIapPointSummaries)
            , typeof(SpecialQuestNames)
            , typeof(SpecialQuestGroupNames)
            , typeof(SpecialLoginBonusDescriptions)
            , typeof(SpecialLoginBonusTitles)
            , typeof(SpecialQuestAwards)
            , typeof(SpecialQuestGroupAwards)
            , typeof(SpecialQuestTeams)
            , typeof(SpecialQuests)
            , typeof(QuestWeeklyAwards)
            , typeof(QuestMonthlyAwards)
            , typeof(Marquees)
            , typeof(MarqueeTexts)
            , typeof(SpecialMatchNames)
            , typeof(SpecialMatchGroupNames)
            , typeof(GachaNames)
            , typeof(RaidGroupNames)
            , typeof(RaidTeamNames)
        };
    }
}
