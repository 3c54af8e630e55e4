namespace ZenveVio.Validation
{
    /// <summary>
    /// An object with checks of its own. Validator calls Validate after the attribute checks of
    /// its fields and the validation of its [Validate] fields, so lResult.Valid is false when any
    /// of those failed.
    /// </summary>
    public interface IValidatable
    {
        void Validate(ValidationResultBuilder lResult);
    }
}
