// Stand-in for the rich-text ActiveX control's paragraph alignment constants (type library RichTextLib).
namespace RichTextLib
{
    public enum SelAlignmentConstants
    {
        rtfLeft = 0,
        rtfRight = 1,
        rtfCenter = 2
    }
}
