/*
 * Newtonsoft converter that reads a Price from a JSON number or string in major units and writes
 * it back as a double.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Newtonsoft.Json;

namespace Cyvatra.Libraries.CSharp.Prices.Tools;

internal class NullableFloatPriceJsonConverter : JsonConverter<Price?>
{
    public override Price? ReadJson(JsonReader reader, Type type, [AllowNull] Price? existingValue,
        bool hasExistingValue, JsonSerializer serializer)
    {
        // A JSON null is accepted only when the target type is Price?. For a plain Price it
        // throws.
        if (JsonToken.Null == reader.TokenType && typeof(Price) != type) return null;

        if (JsonToken.Null == reader.TokenType && typeof(Price) == type)
        {
            throw new JsonException("Price can't be null.");
        }

        if (JsonToken.Float == reader.TokenType || JsonToken.Integer == reader.TokenType
            || JsonToken.String == reader.TokenType)
        {
            // Commas become dots and parsing uses the invariant culture, so "12,5" and "12.5" both
            // give 12.5.
            string value = reader.Value?.ToString()?.Replace(',', '.');
            if (value == null)
            {
                return null;
            }

            if (!double.TryParse(value, CultureInfo.InvariantCulture, out double price))
            {
                throw new JsonException("Price must be number.");
            }

            return new Price(price);
        }

        throw new JsonException("Can't parse price.");
    }

    public override void WriteJson(JsonWriter writer, [AllowNull] Price? price, JsonSerializer serializer)
    {
        // price.Value throws InvalidOperationException if price has no value.
        writer.WriteValue(price!.Value.ToDouble());
    }
}
