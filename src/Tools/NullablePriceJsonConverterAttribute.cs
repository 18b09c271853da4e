using System.Text.Json.Serialization;

namespace Cyvatra.Libraries.CSharp.Prices.Tools;

/// <summary>
/// For System.Text.Json attribute use on a Price? property: reads and writes whole minor units.
/// </summary>
public class NullablePriceJsonConverterAttribute : JsonConverterAttribute
{
    public NullablePriceJsonConverterAttribute()
        : base(typeof(NullablePriceSystemTextJsonConverter))
    {
    }
}
