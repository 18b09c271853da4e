/*
 * Round-trips a nullable Price on a holder object through three converters: the Newtonsoft
 * minor-units converter, the Newtonsoft float converter, and the attribute read by
 * System.Text.Json. Each test writes a value, reads it back and checks that the string "abc" is
 * rejected.
 */
using Cyvatra.Libraries.CSharp.Prices.Tools;
using Newtonsoft.Json;
using Xunit;
using JsonSerializer = System.Text.Json.JsonSerializer;

namespace Cyvatra.Libraries.CSharp.Prices.Tests;

public class JsonConverterTests
{
    private class Holder
    {
        public Price? P { get; set; }
    }

    /// <summary>
    /// Carries the converter as an attribute, so the System.Text.Json calls below pass no options.
    /// </summary>
    public class AttributedHolder
    {
        [NullablePriceJsonConverter]
        public Price? P { get; set; }
    }

    private static Holder Read(string json, JsonConverter converter) => JsonConvert.DeserializeObject<Holder>(json, converter);

    [Fact]
    public void MinorUnitsConverterWritesAndReadsBack()
    {
        var json = JsonConvert.SerializeObject(new Holder { P = new Price(1234L) }, Price.NullableJsonConverter);
        Assert.Equal("{\"P\":1234}", json);
        Assert.Equal(new Price(1234L), Read(json, Price.NullableJsonConverter).P);
        Assert.Null(Read("{\"P\":null}", Price.NullableJsonConverter).P);
        Assert.Throws<JsonException>(() => Read("{\"P\":\"abc\"}", Price.NullableJsonConverter));
    }

    [Fact]
    public void FloatConverterWritesAndReadsBack()
    {
        var json = JsonConvert.SerializeObject(new Holder { P = new Price(1234L) }, Price.NullableFloatJsonConverter);
        Assert.Equal("{\"P\":12.34}", json);
        Assert.Equal(new Price(1234L), Read(json, Price.NullableFloatJsonConverter).P);
        // The float converter also reads a quoted amount with a comma as the decimal separator,
        // and a whole 12 becomes 1200 minor units.
        Assert.Equal(new Price(1234L), Read("{\"P\":\"12,34\"}", Price.NullableFloatJsonConverter).P);
        Assert.Equal(new Price(1200L), Read("{\"P\":12}", Price.NullableFloatJsonConverter).P);
        Assert.Throws<JsonException>(() => Read("{\"P\":\"abc\"}", Price.NullableFloatJsonConverter));
    }

    [Fact]
    public void AttributeConvertsWithSystemTextJson()
    {
        // Pairs each price, null included, with its expected JSON, so one loop checks both
        // directions.
        foreach (var (price, json) in new[] { ((Price?)new Price(1234L), "{\"P\":1234}"), (null, "{\"P\":null}") })
        {
            Assert.Equal(json, JsonSerializer.Serialize(new AttributedHolder { P = price }));
            Assert.Equal(price, JsonSerializer.Deserialize<AttributedHolder>(json).P);
        }

        Assert.Throws<System.Text.Json.JsonException>(() => JsonSerializer.Deserialize<AttributedHolder>("{\"P\":\"abc\"}"));
    }
}
