/*
 * VAT rates as percentages, which Price.Apply turns into a factor by dividing by 100.
 */
namespace Cyvatra.Libraries.CSharp.Prices;

public enum VatType
{
    Without = 0,
    Vat10 = 10,
    Vat20 = 20
}
