using System.Collections.Generic;

namespace ZenveVio.Validation
{
    /// <summary>
    /// Collects the errors of one validation; it stays valid until the first error is logged.
    /// </summary>
    public class ValidationResultBuilder
    {
        List<string> m_Errors = new List<string>();

        public bool Valid
        {
            get
            {
                return m_Errors.Count == 0;
            }
        }

        public void LogError(string lMessage)
        {
            m_Errors.Add(lMessage);
        }

        internal ValidationResult Build()
        {
            return new ValidationResult(Valid, string.Join("\n", m_Errors.ToArray()));
        }
    }

    /// <summary>
    /// The outcome of Validator.Validate: whether no error was found, and the errors one a line.
    /// </summary>
    public class ValidationResult
    {
        public ValidationResult(bool lValid, string lLog)
        {
            Valid = lValid;
            Log = lLog;
        }

        public bool Valid { get; private set; }

        public string Log { get; private set; }
    }
}
