/*
 * Describes a standard .NET numeric format string as a serializable value: a specifier enum whose
 * members carry their letter in a CharacterAttribute, plus an optional precision. ToString joins
 * the letter and the precision into text such as "F2" or "N0". GetFormatSpecifierCharacter reads
 * the letter from the attribute, and GetFormatSpecifier searches the enum the other way.
 * CanUsePrecisionSpecifier decides whether the digits are appended.
 */
using System;
using System.Text;
using UnityEngine;


[Serializable]
public struct NumberFormat
{
	#region CharacterAttribute

	/// <summary>
	/// Limited to fields because it tags enum members, and the letter can only be set through the
	/// constructor.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class CharacterAttribute : Attribute
	{
		public char Character { get; private set; }

		public CharacterAttribute(char alphabetic)
		{
			Character = alphabetic;
		}
	}

	#endregion

	#region Format Specifier

	/// <summary>
	/// SEE ALSO: http://msdn.microsoft.com/en-us/library/dwhawy9k.aspx
	/// </summary>
	public enum FormatSpecifier
	{
		[CharacterAttribute('G')] General = 0,
		[CharacterAttribute('N')] Number,
		[CharacterAttribute('D')] Decimal,
		[CharacterAttribute('X')] Hexadecimal,
		[CharacterAttribute('F')] FixedPoint,
		[CharacterAttribute('E')] Exponential,
		[CharacterAttribute('P')] Percent,
		[CharacterAttribute('R')] RoundTrip,
		[CharacterAttribute('C')] Currency,

		[CharacterAttribute('g')] smallGeneral,
		[CharacterAttribute('n')] smallNumber,
		[CharacterAttribute('d')] smallDecimal,
		[CharacterAttribute('x')] smallHexadecimal,
		[CharacterAttribute('f')] smallFixedPoint,
		[CharacterAttribute('e')] smallExponential,
		[CharacterAttribute('p')] smallPercent,
		[CharacterAttribute('r')] smallRoundTrip,
		[CharacterAttribute('c')] smallCurrency,

		/// <summary>
		/// Unknown carries no CharacterAttribute and sits outside the run of values, starting at 0,
		/// that GetFormatSpecifier scans.
		/// </summary>
		Unknown = -1,
	}

	#endregion


	/// <summary>
	/// Format.
	/// </summary>
	public FormatSpecifier Format;

	/// <summary>
	/// このフラグが立っている場合、Precisionを有効にする。
	/// </summary>
	public bool IsPrecisionEnable;

	/// <summary>
	/// Format指定子の書式設定に必要なPrecisionを指定する。
	/// </summary>
	[Range(0, 99)]
	public int Precision;

	
	/// <summary>
	/// 設定されているFormat設定を文字列にして返す。
	/// </summary>
	/// <returns>The format.</returns>
	public override string ToString()
	{
		var builder = new StringBuilder();

		// {Format}
		builder.Append(GetFormatSpecifierCharacter(Format));

		// {Precision}
		if (IsPrecisionEnable && CanUsePrecisionSpecifier(Format))
		{
			// Precision is written as plain digits after the letter, so FixedPoint with Precision
			// 2 gives "F2". With the flag off, or for a round-trip member, only the letter is
			// produced.
			builder.AppendFormat("{0:D}", Precision);
		}

		return builder.ToString();
	}

	/// <summary>
	/// 指定したFormat指定子で書式設定にPrecisionが利用できるかどうか。
	/// </summary>
	/// <returns>書式設定にPrecisionが利用できる場合はtrue、そうでない場合はfalse。</returns>
	/// <param name="formatSpecifier">確認するFormat指定子(enum)</param>
	public static bool CanUsePrecisionSpecifier(FormatSpecifier formatSpecifier)
	{
		// Excludes Unknown and both round-trip members; every other member accepts precision
		// digits.
		return (formatSpecifier != FormatSpecifier.Unknown)
			&& (formatSpecifier != FormatSpecifier.RoundTrip)
			&& (formatSpecifier != FormatSpecifier.smallRoundTrip);
	}

	/// <summary>
	/// Format指定子の書式設定のAttributeから該当するアルファベットを取得する。
	/// </summary>
	/// <returns>格納されているアルファベットを返す。</returns>
	/// <param name="formatSpecifier">確認するFormat指定子(enum)</param>
	public static char GetFormatSpecifierCharacter(FormatSpecifier formatSpecifier)
	{
		var attribute = AttributeExtension.GetCustomAttributes<CharacterAttribute>(formatSpecifier, false);

		// The attributes are read from the enum value's field, and when none is found the method
		// throws instead of returning a default letter.
		if ((attribute != null) && (attribute.Length > 0))
		{
			return attribute[0].Character;
		}

		throw new ArgumentException( "Invalid format specifier (" + formatSpecifier + ")" );
	}

	/// <summary>
	/// Format指定子の書式設定のAttributeから該当する文字列を参照し、一致したenumを返す。
	/// </summary>
	/// <returns>指定した文字列と一致した場合は、一致したenumを返し、なかった場合は<see cref="FormatSpecifier.Unknown"/>を返す</returns>
	/// <param name="c">Character.</param>
	public static FormatSpecifier GetFormatSpecifier(char c)
	{
		// Walks the values 0, 1, 2 and so on until the first undefined integer, so it relies on
		// members being numbered without gaps from 0. For example, 'f' is found at 13
		// (smallFixedPoint), and the match is case-sensitive.
		for (var i = 0; Enum.IsDefined(typeof(FormatSpecifier), (FormatSpecifier)i); ++i)
		{
			if (GetFormatSpecifierCharacter((FormatSpecifier)i) == c)
			{
				return (FormatSpecifier)i;
			}
		}

		// Reached for letters that no member carries, e.g. 'Z'.
		return FormatSpecifier.Unknown;
	}

}
