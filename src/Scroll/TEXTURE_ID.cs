/*
 * Texture ids start at 1, so default(TEXTURE_ID), which is 0, matches no member.
 */
using UnityEngine;
using DataBase;

namespace Scroll
{
    public enum TEXTURE_ID
    {
        //PathManager.GetSpriteTexture_Common2まで
        MELTANIA = 1,
        CLUTCH_TIME = 2,
        CHAMPIONS_WIN = 3,
        DRAFT_PRODUCTION1 = 4,
        DRAFT_PRODUCTION2 = 5,
        ALL_STAR = 6,
    }
}
