using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Cyvatra.Libraries.CSharp.Prices.Tools;

/// <summary>
/// System.Text.Json counterpart of NullablePriceJsonConverter: 1234 in JSON is 12.34.
/// </summary>
internal class NullablePriceSystemTextJsonConverter : JsonConverter<Price?>
{
    public override Price? Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
    {
        // JSON null never gets here: System.Text.Json reads it as a null Price? by itself.
        if (JsonTokenType.Number == reader.TokenType && reader.TryGetInt64(out var number))
        {
            return new Price(number);
        }

        // Numbers quoted as strings are accepted too; decimal tokens such as 12.34 are rejected.
        if (JsonTokenType.String == reader.TokenType)
        {
            if (!long.TryParse(reader.GetString(), out var minorPrice))
            {
                throw new JsonException("Price must be number.");
            }

            return new Price(minorPrice);
        }

        throw new JsonException("Can't parse price.");
    }

    public override void Write(Utf8JsonWriter writer, Price? price, JsonSerializerOptions options)
    {
        // A null Price? is written by the serializer before this is called.
        writer.WriteNumberValue(price.Value.MinorFormat);
    }
}
