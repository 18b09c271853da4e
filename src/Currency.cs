/*
 * Currencies whose enum values are their ISO 4217 numeric codes.
 */
namespace Cyvatra.Libraries.CSharp.Prices;

public enum Currency
{
    USD = 840,
    RUB = 643,
    EUR = 978,
    JPY = 392,
    GBP = 826,
    UAH = 980,
    KZT = 398,
    BYN = 933,
    CHF = 756
}
