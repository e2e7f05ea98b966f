/*
 * Extension helpers for MVP kinds: a display colour, a localized name, and conversion to bit
 * flags. The flag helpers let a set of kinds be combined into one MvpKindFlags value and tested
 * for membership.
 */
using DataBase;
using UnityEngine;

namespace RENLEZA.Championship.FinalResult
{
    public static class Extensions
    {
        /// <summary>
        /// Getter to mvp kind color corresponding to attributes.
        /// </summary>
        /// <param name="mvpKind">A mvp kind.</param>
        public static Color GetColor(this MvpKind mvpKind)
        {
            // Each MVP kind borrows the colour of an event category; any kind not listed gets
            // white.
            switch (mvpKind)
            {
                case MvpKind.Point: return CategoryUtility.GetCategoryColor(EventCategory.Exchange);
                case MvpKind.Assist: return CategoryUtility.GetCategoryColor(EventCategory.Rebound);
                case MvpKind.Rebound: return CategoryUtility.GetCategoryColor(EventCategory.Takedown);
                case MvpKind.Steal: return CategoryUtility.GetCategoryColor(EventCategory.Guts);
                case MvpKind.Block: return CategoryUtility.GetCategoryColor(EventCategory.Push);
                default: return Color.white;
            }
        }

        public static string GetName(this MvpKind mvpKind)
        {
            // This returns null while text resources are unavailable; MvpKindItem.Refresh then
            // leaves its label text unchanged.
            if (!TextResources.IsExistInstance)
            {
                return null;
            }

            // The localization key comes from the first TextResourceKey attribute on the enum
            // value; a value without one yields null.
            var attributes = mvpKind.GetCustomAttributes<TextResourceKeyAttribute>(false);
            if (attributes == null || attributes.Length <= 0)
            {
                return null;
            }

            return TextResources.Change(attributes[0].Label);
        }

        public static bool HasFlag(this MvpKindFlags value, MvpKindFlags flags)
        {
            // This is true only when every bit of flags is set in value: Point|Block tested
            // against Point is true, but against Point|Assist it is false.
            return ((value & flags) == flags);
        }

        /// <summary>
        /// Getter to bit flags of the MVP Kind.
        /// </summary>
        /// <param name="kinds">MVP Kinds.</param>
        public static MvpKindFlags GetMvpKindFlags(params MvpKind[] kinds)
        {
            // A null array yields None, and kinds with no matching flag add nothing to the result.
            if (kinds == null)
            {
                return MvpKindFlags.None;
            }

            MvpKindFlags flags = MvpKindFlags.None;
            foreach (var kind in kinds)
            {
                flags |= kind.GetMvpKindFlag();
            }

            return flags;
        }

        /// <summary>
        /// Getter to bit flag of the MVP Kind.
        /// </summary>
        /// <param name="kind">MVP Kind.</param>
        public static MvpKindFlags GetMvpKindFlag(this MvpKind kind)
        {
            switch (kind)
            {
                case MvpKind.Point: return MvpKindFlags.Point;
                case MvpKind.Assist: return MvpKindFlags.Assist;
                case MvpKind.Rebound: return MvpKindFlags.Rebound;
                case MvpKind.Steal: return MvpKindFlags.Steal;
                case MvpKind.Block: return MvpKindFlags.Block;
                default: return MvpKindFlags.None;
            }
        }
    }
}
