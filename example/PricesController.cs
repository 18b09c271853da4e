/*
 * Serves GET and POST on prices, both binding an amount, an optional discount and a VAT type.
 * Answer applies the VAT to the amount only. It returns the inputs with the taxed amount, which is
 * also formatted with a comma before the cents and spaces between thousands.
 */
using Cyvatra.Libraries.CSharp.Fractions;
using Cyvatra.Libraries.CSharp.Prices;
using Microsoft.AspNetCore.Mvc;

namespace Example;

/// <summary>
/// Answers an amount and a discount in minor units, with the amount's VAT applied.
/// </summary>
[ApiController]
[Route("prices")]
public class PricesController : ControllerBase
{
    [HttpGet]
    public object Get([FromQuery] Price amount, [FromQuery] Price? discount, VatType vat) => Answer(amount, discount, vat);

    [HttpPost]
    public object Post(PriceRequest request) => Answer(request.Amount, request.Discount, request.Vat);

    private static object Answer(Price amount, Price? discount, VatType vat)
    {
        var withVat = amount.Apply(vat);
        // For example, an amount of 1234 with Vat20 gives withVat 1480, and formatted becomes
        // "14,80".
        return new { amount, discount, withVat, formatted = withVat.ToString(SeparatorType.Comma, SeparatorType.Space) };
    }
}

public class PriceRequest
{
    public Price Amount { get; set; }

    public Price? Discount { get; set; }

    public VatType Vat { get; set; }
}
