/*
 * A read-only view of one configured property, implemented by DictationPropertyInformation. Min
 * and Max cover the whole double range when the file gives none, and EnumValues is null when the
 * file lists no values.
 */
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>What the configuration says of one dictation property.</summary>
    public interface IDictationPropertyInformation
    {
        string PropertyIdentifier { get; }
        enBasicTypes Type { get; }
        string DisplayName { get; }
        IEnumDescription[] EnumValues { get; }
        bool EditableByAuthor { get; }
        bool EditableByTranscriptionist { get; }
        bool RequiredByAuthor { get; }
        bool RequiredByTranscriptionist { get; }
        double Min { get; }
        double Max { get; }
        enStringEditTypes StringSimpleEdit { get; }
        bool StringPropertyIsMandatoryAndHasReadonlyList();
    }
}
