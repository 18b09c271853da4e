// Stand-in for the maker's Fractions library: only the members that src/ calls.
using System;
using System.Globalization;

namespace Cyvatra.Libraries.CSharp.Fractions;

/// <summary>
/// A value kept as whole minor units and a precision, the digits after the point: 1234 with
/// precision 2 is 12.34.
/// </summary>
public struct Fraction
{
    public Fraction(long minor, int precision)
    {
        _minor = minor;
        _precision = precision;
    }

    /// <summary>
    /// Truncates toward zero to precision digits, the double taken as written through decimal:
    /// 1.15 gives 115, 12.349 gives 1234.
    /// </summary>
    public Fraction(double value, int precision)
        : this((long)decimal.Truncate((decimal)value * Scale(precision)), precision)
    {
    }

    public long MinorFormat => _minor;

    public double ToDouble() => (double)Value;

    public override string ToString() => Format(".", string.Empty);

    public string ToString(SeparatorType @decimal) => Format(Symbol(@decimal), string.Empty);

    public string ToString(SeparatorType @decimal, SeparatorType grouping) => Format(Symbol(@decimal), Symbol(grouping));

    public override int GetHashCode() => _minor.GetHashCode();

    private decimal Value => _minor / Scale(_precision);

    private string Format(string @decimal, string grouping)
    {
        var format = new NumberFormatInfo { NumberDecimalSeparator = @decimal, NumberGroupSeparator = grouping };
        return Value.ToString("N" + _precision, format);
    }

    private static decimal Scale(int precision) => (decimal)Math.Pow(10, precision);

    private static string Symbol(SeparatorType separator) => separator switch
    {
        SeparatorType.Comma => ",",
        SeparatorType.Space => " ",
        _ => "."
    };

    private readonly long _minor;
    private readonly int _precision;
}
