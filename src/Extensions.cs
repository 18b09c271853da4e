/*
 * MVC setup helpers. One registers the model binder that reads Price and Price? request values as
 * whole minor units. The other adds the Newtonsoft converter that does the same for JSON.
 */
using System.Diagnostics.CodeAnalysis;
using Cyvatra.Libraries.CSharp.Prices.Tools;
using Microsoft.AspNetCore.Mvc;

namespace Cyvatra.Libraries.CSharp.Prices;

public static class Extensions
{
    public static void AddPriceBinder([NotNull] this MvcOptions options)
    {
        // Inserting at index 0 means this provider is asked before any provider already in the
        // list.
        options.ModelBinderProviders.Insert(0, new PriceBinderProvider());
    }

    public static void AddPriceJsonConverter([NotNull] this MvcNewtonsoftJsonOptions options)
    {
        options.SerializerSettings.Converters.Add(new NullablePriceJsonConverter());
    }
}
