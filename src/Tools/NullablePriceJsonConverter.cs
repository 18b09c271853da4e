/*
 * Newtonsoft converter for Price? that reads and writes whole minor units. An integer or integer
 * string such as 1250 or "1250" becomes Price(1250), and writing emits MinorFormat.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace Cyvatra.Libraries.CSharp.Prices.Tools;

internal class NullablePriceJsonConverter : JsonConverter<Price?>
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

        // Float tokens reach the final exception, so 12.50 is rejected rather than rounded.
        if (JsonToken.Integer == reader.TokenType || JsonToken.String == reader.TokenType)
        {
            var value = reader.Value?.ToString();
            if (value == null)
            {
                return null;
            }

            // Text such as "12.50" fails here and throws instead of binding.
            if (!long.TryParse(value, out var minorPrice))
            {
                throw new JsonException("Price must be number.");
            }

            return new Price(minorPrice);
        }

        throw new JsonException("Can't parse price.");
    }

    public override void WriteJson(JsonWriter writer, [AllowNull] Price? price, JsonSerializer serializer)
    {
        writer.WriteValue(price!.Value.MinorFormat);
    }
}
