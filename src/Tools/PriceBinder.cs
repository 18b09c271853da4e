/*
 * MVC model binder that takes the first raw value for the model name and binds it as a Price in
 * minor units. The raw value is also recorded in ModelState. Missing or blank input leaves the
 * result unset, which is accepted for Price? but becomes a model error for Price. Non-integer text
 * always becomes a model error.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Cyvatra.Libraries.CSharp.Prices.Tools;

internal class PriceBinder : IModelBinder
{
    public Task BindModelAsync(ModelBindingContext bindingContext)
    {
        if (bindingContext == null)
        {
            throw new ArgumentNullException(nameof(bindingContext));
        }

        if (!TryParseValue(bindingContext, out var parsedPrice))
        {
            // Result is left at its default, which is not a successful binding; any error is
            // already in ModelState.
            return Task.CompletedTask;
        }

        bindingContext.Result = ModelBindingResult.Success(parsedPrice);
        return Task.CompletedTask;
    }

    private string GetModelValueFrom(ModelBindingContext context)
    {
        var modelName = context.ModelName;
        var modelValueResult = context.ValueProvider.GetValue(modelName);
        // With no value for this name, nothing is recorded in ModelState and null is returned.
        if (ValueProviderResult.None == modelValueResult)
        {
            return null;
        }

        context.ModelState.SetModelValue(modelName, modelValueResult);
        return modelValueResult.FirstValue;
    }

    private bool TryParseValue(ModelBindingContext context, out Price? parsedPrice)
    {
        // parsedPrice stays null on every path that does not return a parsed price.
        parsedPrice = null;

        var modelValue = GetModelValueFrom(context);
        if (string.IsNullOrWhiteSpace(modelValue))
        {
            // Blank input succeeds with null only when the target allows null.
            return IsValidNull(context);
        }

        // "1250" binds as Price(1250), while "12.50" adds an error.
        if (!long.TryParse(modelValue, out var minorPrice))
        {
            context.ModelState.TryAddModelError(context.ModelName, "Value must be a Price.");
            return false;
        }

        parsedPrice = new Price(minorPrice);
        return true;
    }

    private bool IsValidNull(ModelBindingContext context)
    {
        if (typeof(Price) == context.ModelType)
        {
            context.ModelState.TryAddModelError(context.ModelName, "Value must be not null.");
            return false;
        }

        return true;
    }
}
