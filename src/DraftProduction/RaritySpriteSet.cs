/*
 * Holds the four sprite names used for one rarity's navigation and exclamation graphics, each with
 * its background.
 */
using UnityEngine;

namespace DraftProduction
{
    // サーバーからのﾃﾞｰﾀに対応したﾚｱﾘﾃｨ別の使用画像を格納する構造体
    public struct RaritySpriteSet
    {
        public string NaviSpriteName;               // ﾅﾋﾞ画像
        public string NaviBackGroundSpriteName;     // ﾅﾋﾞの背景
        public string ExclamationSpriteName;        // 「!」画像
        public string ExclamationBackGroundSpriteName;  // 「!」の背景

        /// <summary>
        /// Arguments are stored in parameter order: navigation, its background, exclamation, its
        /// background.
        /// </summary>
        public RaritySpriteSet(string navi, string naviBackGround, string exclamation, string exclamationBackGround )
        {
            NaviSpriteName = navi;
            NaviBackGroundSpriteName = naviBackGround;
            ExclamationSpriteName = exclamation;
            ExclamationBackGroundSpriteName = exclamationBackGround;
        }
    }
}
