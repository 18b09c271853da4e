/*
 * A signed two-decimal money amount. _decimal holds the whole part with the sign, _float holds the
 * hundredths without a sign, and a Fraction built with 2 supplies MinorFormat for equality,
 * hashing and arithmetic. Constructors and the Decimal/Float setters keep all three in step.
 * Static helpers build prices from minor-unit longs or strings. Two Newtonsoft converters are
 * exposed for nullable prices, one in minor units and one in decimal numbers.
 */
using System;
using Cyvatra.Libraries.CSharp.Fractions;
using Cyvatra.Libraries.CSharp.Prices.Tools;
using Newtonsoft.Json;

namespace Cyvatra.Libraries.CSharp.Prices;

public struct Price
{
    public Price(double value)
    {
        this.value = new Fraction(value, 2);
        // Integer division truncates toward zero: MinorFormat -1234 gives Decimal -12 and Float
        // 34. For -50, Decimal is 0 and only the Fraction keeps the sign.
        _decimal = this.value.MinorFormat / 100;
        _float = Math.Abs(this.value.MinorFormat) % 100;
    }

    public Price(long minorPrice)
    {
        if (minorPrice == long.MinValue)
        {
            // Moving long.MinValue up by one keeps Math.Abs below from overflowing; the amount
            // shifts by one minor unit.
            minorPrice++;
        }

        _decimal = minorPrice / 100;
        _float = Math.Abs(minorPrice) % 100;
        this.value = new Fraction(minorPrice, 2);
    }

    public Price(long @decimal, long @float)
    {
        this._decimal = @decimal;
        this._float = Math.Abs(@float);
        // The sign comes from @decimal only: (-3, 25) gives -325 minor units, while (0, -25) gives
        // +25.
        long minorPrice = Math.Abs(_decimal)* 100 + this._float;
        if (@decimal < 0)
        {
            minorPrice*= -1;
        }
        this.value = new Fraction(minorPrice, 2);

    }

    public Price(Price source)
        : this(source.MinorFormat)
    {
    }

    public long Decimal
    {
        get => _decimal;
        set
        {
            _decimal = value;
            SetValue();
        }
    }

    public long Float
    {
        get => _float;
        set
        {
            _float = value;
            SetValue();
        }
    }

    public long MinorFormat => value.MinorFormat;

    public static Price Zero => new Price(0, 0);

    private void SetValue()
    {
        // Same sign rule as the two-part constructor: a negative Decimal makes the whole amount
        // negative; a zero Decimal keeps the sign of the current amount, so -0.50 stays negative.
        long minorPrice = Math.Abs(_decimal) * 100+ _float;
        if (_decimal < 0 || (_decimal == 0 && value.MinorFormat < 0))
        {
            minorPrice *= -1;
        }
        value = new Fraction(minorPrice, 2);
    }

    public double ToDouble() => value.ToDouble();

    public override string ToString() => value.ToString();

    public string ToString(SeparatorType @decimal) => value.ToString(@decimal);

    public string ToString(SeparatorType @decimal, SeparatorType grouping) => value.ToString(@decimal, grouping);

    public override bool Equals(object obj)
    {
        Price other;
        if (obj == null)
        {   
            return false;
        }
        else if (obj is Price)
        {
            other = (Price)obj;
        }
        else
        {
            // ValueType.Equals returns false for an object of a different type.
            return base.Equals(obj);
        }

        return MinorFormat == other.MinorFormat;
    }

    public override int GetHashCode() => value.GetHashCode();

    public Price Apply(VatType vat)
    {
        // VatType values are percentages (Vat20 gives 1.2). The product goes through the implicit
        // double conversions and back through the double constructor.
        double vatDouble = (int)vat / 100.0;
        return (1.0 + vatDouble) * this;
    }

    private Fraction value;
    private long _decimal;
    private long _float;

    public static Price PriceFromMinor(string value)
    {
        // long.Parse throws on text that is not an integer.
        return PriceFromMinor(long.Parse(value));
    }

    public static Price PriceFromMinor(long minor)
    {
        return new Price(minor);
    }

    public static Price? PriceFromMinor(long? minor)
    {
        // A null input gives null; a value is treated as minor units.
        if (!minor.HasValue) return null;
        return PriceFromMinor(minor.Value);
    }

    public static Price? NullablePriceFromMinor(string value)
    {
        // The literal "null" and any unparseable text both give null instead of throwing.
        if ("null" == value) return null;

        if (long.TryParse(value, out long minor))
        {
            return PriceFromMinor(minor);
        }
        
        return null;
    }

    /// <summary>
    /// Results keep their sign: 500 - 700 minor units gives -200, that is, Decimal -2 and Float 0.
    /// </summary>
    public static Price operator -(Price left, Price right) => new Price(left.MinorFormat - right.MinorFormat);

    public static Price operator +(Price left, Price right) => new Price(left.MinorFormat + right.MinorFormat);

    public static Price operator *(Price left, int right) => new Price(left.MinorFormat * right);

    public static bool operator ==(Price left, Price right) => left.Equals(right);

    public static bool operator !=(Price left, Price right) => !(left == right);

    public static implicit operator double(Price source) => source.ToDouble();

    public static implicit operator Price(double source) => new Price(source);

    /// <summary>
    /// Reads and writes whole minor units.
    /// </summary>
    public static readonly JsonConverter<Price?> NullableJsonConverter = new NullablePriceJsonConverter();
    
    /// <summary>
    /// Reads and writes decimal numbers in major units.
    /// </summary>
    public static readonly JsonConverter<Price?> NullableFloatJsonConverter = new NullableFloatPriceJsonConverter();

}
