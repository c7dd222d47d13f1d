/*
 * Contract for a single setting that converts to and from text, validates input, resets to a
 * default and reports edits through Change, Changed and ResetChangedStatus.
 */
namespace DallaTix
{
    public interface IParameter
    {
        event ParameterEventHandler Change;

        bool IsValid(object obj);

        string ToString();

        void FromString(string expression);

        void SetDefault();

        object Tag { get; set; }

        bool Active { get; set; }

        bool Changed { get; }

        void ResetChangedStatus();

        bool Protected{ get; }

        bool ReadOnly { get; }

        string Description { get; }

        string Value { get; }

        string DisplayName { get; }

        string FieldName { get; } 
    }
}
