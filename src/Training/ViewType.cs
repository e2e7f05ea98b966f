/*
 * Unknown sits at -1, so TrainingSelect is 0 and the rest count on to Result at 5.
 */
namespace Training
{
    // トレーニング画面のビューを表す列挙型
    public enum ViewType
    {
        Unknown = -1,
        TrainingSelect = 0,
        AllTraining,
        PersonalTrainingSelect,
        PlayerSelect,
        AutoTraining,
        MiniGame,	// ミニゲーム、シュートコンテストなどの事
        Result,
    }
}
