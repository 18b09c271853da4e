using System.Text.Json.Serialization;

namespace Cyvatra.Libraries.CSharp.Prices.Tools;

/// <summary>
/// For System.Text.Json attribute use; it names the Newtonsoft-based converter type.
/// </summary>
public class NullablePriceJsonConverterAttribute : JsonConverterAttribute
{
    public NullablePriceJsonConverterAttribute()
        : base(typeof(NullablePriceJsonConverter))
    {
    }
}
