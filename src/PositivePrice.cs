/*
 * A two-decimal money amount that never carries a sign, because every constructor takes absolute
 * values. The amount is held twice: once as whole and hundredths parts, and once as a Fraction
 * built with 2. The Fraction's MinorFormat drives equality, hashing and the operators. Setting
 * Decimal or Float rebuilds that Fraction from both parts through SetValue. Operator results go
 * back through the long constructor, so they lose their sign too.
 */
using System;
using Cyvatra.Libraries.CSharp.Fractions;

namespace Cyvatra.Libraries.CSharp.Prices;

public struct PositivePrice
{
    public PositivePrice(double value)
    {
        // The sign is dropped before the Fraction is built, and the parts come from its
        // MinorFormat: 1234 gives Decimal 12 and Float 34.
        this.value = new Fraction(Math.Abs(value), 2);
        _decimal = this.value.MinorFormat / 100;
        _float = this.value.MinorFormat % 100;
    }

    public PositivePrice(long minorPrice)
    {
        // Math.Abs throws OverflowException on long.MinValue, so that one value is replaced by
        // long.MaxValue first.
        if (minorPrice == long.MinValue)
        {
            minorPrice = long.MaxValue;
        }

        // -1234 becomes 1234, which splits into Decimal 12 and Float 34.
        var newValue = Math.Abs(minorPrice);
        _decimal = newValue / 100;
        _float = newValue % 100;
        this.value = new Fraction(newValue, 2);
    }

    public PositivePrice(long @decimal, long @float)
    {
        // Each part loses its sign separately, and Float is not limited to 0-99: (1, 150) gives
        // 250 minor units while Float still reads 150.
        this._decimal = Math.Abs(@decimal);
        this._float = Math.Abs(@float);
        var minorPrice = _decimal * 100 + _float;
        this.value = new Fraction(minorPrice, 2);
    }

    public PositivePrice(PositivePrice source)
        : this(source._decimal, source._float)
    {
    }

    public long Decimal
    {
        get => _decimal;
        set
        {
            _decimal = value;
            // Both setters recompute the Fraction from the two parts, so MinorFormat follows the
            // new value.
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

    /// <summary>
    /// Equality, hashing and every operator read this value rather than the two parts.
    /// </summary>
    public long MinorFormat => value.MinorFormat;

    public static PositivePrice Zero => new PositivePrice(0, 0);

    private void SetValue()
    {
        // Decimal 3 and Float 5 give 305 minor units.
        long minorPrice = _decimal * 100 + _float;
        value = new Fraction(minorPrice, 2);
    }

    public double ToDouble() => value.ToDouble();

    public override string ToString() => value.ToString();

    public string ToString(SeparatorType @decimal) => value.ToString(@decimal);

    public string ToString(SeparatorType @decimal, SeparatorType grouping) => value.ToString(@decimal, grouping);

    public override bool Equals(object obj)
    {
        PositivePrice other;
        if (obj == null)
        {   
            return false;
        }
        else if (obj is PositivePrice)
        {
            other = (PositivePrice)obj;
        }
        else
        {
            // ValueType.Equals returns false for an object of a different type.
            return base.Equals(obj);
        }

        return MinorFormat == other.MinorFormat;
    }

    public override int GetHashCode() => value.GetHashCode();

    public PositivePrice Apply(VatType vat)
    {
        // VatType values are percentages, so Vat20 gives a factor of 1.2. The product goes through
        // the implicit conversion to double and back through the double constructor.
        double vatDouble = (int)vat / 100.0;
        return (1.0 + vatDouble) * this;
    }

    private Fraction value;
    private long _decimal;
    private long _float;

    public static PositivePrice PositivePriceFromMinor(string value)
    {
        // long.Parse throws on text that is not an integer; a negative result loses its sign.
        return new PositivePrice(long.Parse(value));
    }

    public static PositivePrice? NullablePositivePriceFromMinor(string value)
    {
        // The literal "null" and any text that fails to parse both give null rather than throwing.
        if ("null" == value) return null;

        if (long.TryParse(value, out long minor))
        {
            return new PositivePrice(minor);
        }
    
        return null;
    }

    /// <summary>
    /// A difference of 500 - 700 minor units is -200, which the long constructor turns into 200.
    /// </summary>
    public static PositivePrice operator -(PositivePrice left, PositivePrice right) => new PositivePrice(left.MinorFormat - right.MinorFormat);

    public static PositivePrice operator +(PositivePrice left, PositivePrice right) => new PositivePrice(left.MinorFormat + right.MinorFormat);

    /// <summary>
    /// A negative factor gives the absolute product, as with every result built by the long
    /// constructor.
    /// </summary>
    public static PositivePrice operator *(PositivePrice left, int right) => new PositivePrice(left.MinorFormat * right);

    public static bool operator ==(PositivePrice left, PositivePrice right) => left.Equals(right);

    public static bool operator !=(PositivePrice left, PositivePrice right) => !(left == right);

    /// <summary>
    /// These conversions are what let Apply multiply by a double.
    /// </summary>
    public static implicit operator double(PositivePrice source) => source.ToDouble();

    public static implicit operator PositivePrice(double source) => new PositivePrice(source);
}
