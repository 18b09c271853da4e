// Stand-in for the maker's Fractions library: only the members that src/ calls.
namespace Cyvatra.Libraries.CSharp.Fractions;

/// <summary>
/// Character put between the integer part and the digits after the point, or between groups of three.
/// </summary>
public enum SeparatorType
{
    Dot,
    Comma,
    Space
}
