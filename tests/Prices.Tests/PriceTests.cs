/*
 * Checks Price and PositivePrice as whole minor units. It covers construction from minor units,
 * parts and doubles, then arithmetic and equality, formatting with separators, VAT and parsing
 * text. The PositivePrice cases expect the same magnitudes with the sign dropped.
 */
using System;
using Cyvatra.Libraries.CSharp.Fractions;
using Xunit;

namespace Cyvatra.Libraries.CSharp.Prices.Tests;

public class PriceTests
{
    [Fact]
    public void BuildsFromMinorUnitsAndParts()
    {
        var fromMinor = new Price(-1234L);
        // A negative price keeps the sign on the whole part only: -1234 splits into -12 and 34.
        Assert.Equal((-12L, 34L), (fromMinor.Decimal, fromMinor.Float));
        Assert.Equal(-350, new Price(-3, 50).MinorFormat);
        // The test expects long.MinValue to come back as long.MinValue + 1, whose magnitude,
        // long.MaxValue, is what PositivePrice gives further down.
        Assert.Equal(long.MinValue + 1, new Price(long.MinValue).MinorFormat);
    }

    [Theory]
    [InlineData(12.34, 12, 34, 1234)]
    [InlineData(-12.34, -12, 34, -1234)]
    [InlineData(1.15, 1, 15, 115)]
    [InlineData(12.349, 12, 34, 1234)]
    public void DoubleConstructorsAgreeWithTheAmount(double value, long @decimal, long @float, long minor)
    {
        var price = new Price(value);
        Assert.Equal((@decimal, @float, minor), (price.Decimal, price.Float, price.MinorFormat));
        var positive = new PositivePrice(value);
        Assert.Equal((Math.Abs(@decimal), @float, Math.Abs(minor)), (positive.Decimal, positive.Float, positive.MinorFormat));
    }

    [Fact]
    public void CopyEqualsItsSource()
    {
        var source = new Price(-50L);
        Assert.Equal(source, new Price(source));
    }

    [Fact]
    public void AddsSubtractsMultipliesAndComparesByMinorUnits()
    {
        Assert.Equal(new Price(150L), new Price(1, 50));
        Assert.True(new Price(150L) != new Price(151L));
        Assert.Equal(-50, (new Price(100L) - new Price(150L)).MinorFormat);
        Assert.Equal(250, (new Price(100L) + new Price(150L)).MinorFormat);
        Assert.Equal(450, (new Price(150L) * 3).MinorFormat);
    }

    [Fact]
    public void FormatsWithSeparators()
    {
        var price = new Price(123456789L);
        Assert.Equal("1234567.89", price.ToString());
        Assert.Equal("-0.05", new Price(-5L).ToString());
        Assert.Equal("1234567,89", price.ToString(SeparatorType.Comma));
        Assert.Equal("1 234 567,89", price.ToString(SeparatorType.Comma, SeparatorType.Space));
        Assert.Equal("-1,234,567.89", new Price(-123456789L).ToString(SeparatorType.Dot, SeparatorType.Comma));
    }

    [Fact]
    public void AppliesVatTruncatingCents()
    {
        // The expected 1480 for Vat20 is truncated rather than rounded, and Without leaves the
        // minor units unchanged.
        Assert.Equal(1480, new Price(1234L).Apply(VatType.Vat20).MinorFormat);
        Assert.Equal(1234, new Price(1234L).Apply(VatType.Without).MinorFormat);
    }

    [Fact]
    public void ParsesMinorUnitsFromText()
    {
        Assert.Equal(new Price(1234L), Price.PriceFromMinor("1234"));
        Assert.Equal(new Price(-5L), Price.NullablePriceFromMinor("-5"));
        // NullablePriceFromMinor returns null both for the text "null" and for unparsable text,
        // while PriceFromMinor throws FormatException.
        Assert.Null(Price.NullablePriceFromMinor("null"));
        Assert.Null(Price.NullablePriceFromMinor("x"));
        Assert.Throws<FormatException>(() => Price.PriceFromMinor("x"));
    }

    [Fact]
    public void PositivePriceKeepsMagnitudes()
    {
        Assert.Equal(350, new PositivePrice(-3, 50).MinorFormat);
        Assert.Equal("12.34", new PositivePrice(-1234L).ToString());
        Assert.Equal(long.MaxValue, new PositivePrice(long.MinValue).MinorFormat);
        // Subtraction stays positive: 100 minus 300 gives 200, the magnitude of -200.
        Assert.Equal(200, (new PositivePrice(100L) - new PositivePrice(300L)).MinorFormat);
    }
}
