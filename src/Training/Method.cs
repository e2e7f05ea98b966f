/*
 * Training methods, each except Unknown and None tagged with a sprite name and a text key; values
 * run from -1 to 4.
 */
namespace Training
{
    public enum Method
    {
        Unknown = -1,
        None,

        [SpriteAttribute("Training_Sp_Training")]
        [LabelAttribute("COMMON_TRAINING_MINIGAME")]
        SpecialTraining,    //ミニゲーム

        [SpriteAttribute("Training_Training")]
        [LabelAttribute("COMMON_TRAINING_AUTO")]
        NormalTraining,     //オートトレーニング


        /// <summary>
        /// FriendlyMatch uses the sprite whose name ends in 2, while RandomMatch gets the
        /// unnumbered one.
        /// </summary>
        [SpriteAttribute("Training_Friendly_Match2")]
        [LabelAttribute("COMMON_FRIENDLY_MATCH")]
        FriendlyMatch,      //友好試合

        [SpriteAttribute("Training_Friendly_Match")]
        [LabelAttribute("COMMON_UNFRIENDLY_MATCH")]
        RandomMatch,        //非友好試合

    }
}
