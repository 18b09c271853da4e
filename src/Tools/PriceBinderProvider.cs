/*
 * Provider that hands Price and Price? model types to PriceBinder and returns null for every other
 * type, so other providers can handle them.
 */
using System;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.ModelBinding.Binders;

namespace Cyvatra.Libraries.CSharp.Prices.Tools;

internal class PriceBinderProvider : IModelBinderProvider
{
    public IModelBinder GetBinder(ModelBinderProviderContext context)
    {
        if (context == null)
        {
            throw new ArgumentNullException(nameof(context));
        }

        if (IsPrice(context.Metadata.ModelType))
        {
            // BinderTypeModelBinder creates the PriceBinder instance when binding runs.
            return new BinderTypeModelBinder(typeof(PriceBinder));
        }

        return null;
    }

    private bool IsPrice(Type type)
    {
        return typeof(Price) == type || typeof(Price?) == type;
    }
}
