using System;

public static class EnumExtensions
{
    /// <summary>
    /// 指定した列挙子が存在するかをチェックする
    /// </summary>
    /// <param name="n">値（数値表記でも構わない）</param>
    /// <returns>true = 存在、false = しない</returns>
    public static bool IsDefined<T>(int n)
    {
        // Only values of T count; a combination of flags is not a defined member.
        return Enum.IsDefined(typeof(T), n);
    }

    /// <summary>
    /// Bitフラグがtrueかどうかを判定する
    /// </summary>
    /// <param name="value">判定対象の値</param>
    /// <param name="flag">フラグ値</param>
    /// <returns>true = 記録済み、false = 記録されていない</returns>
    public static bool HasFlag(this Enum value, Enum flag)
    {
        // Both must be the same enum type, or an ArgumentException is thrown.
        if (value.GetType() != flag.GetType())
        {
            throw new ArgumentException("`value` type isn't equals `flag` type.");
        }

        // True only if every bit of flag is set; a zero flag always gives true. ToUInt64 throws
        // for negative values of signed enums.
        return (Convert.ToUInt64(value) & Convert.ToUInt64(flag)) == Convert.ToUInt64(flag);
    }
}
