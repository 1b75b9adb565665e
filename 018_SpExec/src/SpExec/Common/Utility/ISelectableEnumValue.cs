/*
 * Pairs an enum value with its display text and a selection flag.
 */
namespace SpExec.Common.Utility
{
    public interface ISelectableEnumValue
    {
        bool IsSelected { get; set; }
        object Value { get; set; }
        string DisplayValue { get; set; }
    }
}
