/*
 * Defines the field rules that Validator reads by reflection. Each rule's Check gets the field's
 * raw value and returns a message fragment, or null. Validator puts the field path in front of
 * that fragment. The base class's helpers decide what counts as null, as a collection size and as
 * a number. A rule that does not apply to a value's type therefore lets it pass instead of failing
 * it. ValidateAttribute holds no check; Validator only tests whether a field carries it, then
 * validates that field's contents.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;

namespace ZenveVio.Validation
{
    /// <summary>
    /// A rule on a field's value, checked by Validator. A rule answers the problem it finds, or
    /// null when the value passes. A null value passes every rule but NotNull.
    /// </summary>
    public abstract class FieldRuleAttribute : Attribute
    {
        /// <summary>
        /// The returned text follows "path: " in the log, so "is null" on a field m_Name of a
        /// Player reads "Player.m_Name: is null"; null means the value passed.
        /// </summary>
        internal abstract string Check(object lValue);

        internal static bool IsNull(object lValue)
        {
            if (lValue == null)
            {
                return true;
            }
            // A destroyed or missing engine object equals null without being a null reference.
            UnityEngine.Object lUnityObject = lValue as UnityEngine.Object;
            return !ReferenceEquals(lUnityObject, null) && lUnityObject == null;
        }

        /// <summary>
        /// The element count of an array or list; -1 for a value that is not a collection.
        /// </summary>
        internal static int CountOf(object lValue)
        {
            // Arrays and List<T> implement the non-generic ICollection and answer at once; a
            // HashSet<T> does not, so it falls through and is counted by enumerating it.
            ICollection lCollection = lValue as ICollection;
            if (lCollection != null)
            {
                return lCollection.Count;
            }
            IEnumerable lEnumerable = lValue as IEnumerable;
            // Strings enumerate their characters but count as non-collections here, so the size
            // rules skip them and leave them to the string rules.
            if (lEnumerable == null || lValue is string)
            {
                return -1;
            }
            int lCount = 0;
            foreach (object lElement in lEnumerable)
            {
                lCount++;
            }
            return lCount;
        }

        /// <summary>
        /// The value as a number: plain numbers convert, other types (ObscuredInt, ObscuredFloat)
        /// through their implicit conversion to int or float.
        /// </summary>
        internal static bool TryGetNumber(object lValue, out double lNumber)
        {
            lNumber = 0.0;
            if (lValue == null)
            {
                return false;
            }
            if (lValue is IConvertible && !(lValue is string))
            {
                lNumber = Convert.ToDouble(lValue);
                return true;
            }
            // Only conversions that return int or float qualify, so a conversion from int into the
            // type is skipped; the first match found is invoked with the value as its one
            // argument.
            foreach (MethodInfo lMethod in lValue.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                if (lMethod.Name == "op_Implicit" && (lMethod.ReturnType == typeof(int) || lMethod.ReturnType == typeof(float)))
                {
                    lNumber = Convert.ToDouble(lMethod.Invoke(null, new object[] { lValue }));
                    return true;
                }
            }
            // A value that takes neither path makes every numeric rule pass.
            return false;
        }
    }

    /// <summary>
    /// The field (Field, on by default) and, with Elements, each element of it must not be null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class NotNullAttribute : FieldRuleAttribute
    {
        public NotNullAttribute()
        {
            Field = true;
        }

        public bool Field { get; set; }

        public bool Elements { get; set; }

        internal override string Check(object lValue)
        {
            if (IsNull(lValue))
            {
                // With Field set to false a null field passes, and its elements are not checked at
                // all.
                return Field ? "is null" : null;
            }
            IEnumerable lEnumerable = lValue as IEnumerable;
            if (Elements && lEnumerable != null && !(lValue is string))
            {
                int lIndex = 0;
                // Stops at the first null element, so [a, null, null] gives the single message
                // "element 1 is null".
                foreach (object lElement in lEnumerable)
                {
                    if (IsNull(lElement))
                    {
                        return string.Format("element {0} is null", lIndex);
                    }
                    lIndex++;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// The field's object, or each element of the field, is validated in turn, its own fields and
    /// IValidatable checks included.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ValidateAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MinSizeAttribute : FieldRuleAttribute
    {
        int m_MinSize;

        public MinSizeAttribute(int lMinSize)
        {
            m_MinSize = lMinSize;
        }

        internal override string Check(object lValue)
        {
            // A null field and a value that is not a collection both give -1 and pass, so MinSize
            // does not imply NotNull; MinSize(2) on a one-element list gives "has 1 elements,
            // fewer than 2".
            int lCount = IsNull(lValue) ? -1 : CountOf(lValue);
            return lCount >= 0 && lCount < m_MinSize ? string.Format("has {0} elements, fewer than {1}", lCount, m_MinSize) : null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MaxSizeAttribute : FieldRuleAttribute
    {
        int m_MaxSize;

        public MaxSizeAttribute(int lMaxSize)
        {
            m_MaxSize = lMaxSize;
        }

        internal override string Check(object lValue)
        {
            int lCount = IsNull(lValue) ? -1 : CountOf(lValue);
            // The -1 of a null or non-collection value is never above a limit of zero or more, so
            // such values pass.
            return lCount > m_MaxSize ? string.Format("has {0} elements, more than {1}", lCount, m_MaxSize) : null;
        }
    }

    /// <summary>
    /// The string must be exactly this long.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StringLengthAttribute : FieldRuleAttribute
    {
        int m_Length;

        public StringLengthAttribute(int lLength)
        {
            m_Length = lLength;
        }

        internal override string Check(object lValue)
        {
            string lString = lValue as string;
            // Non-string values, null included, pass; StringLength(4) on "abc" gives "is 3
            // characters long, not 4".
            return lString != null && lString.Length != m_Length ? string.Format("is {0} characters long, not {1}", lString.Length, m_Length) : null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class StringMinLengthAttribute : FieldRuleAttribute
    {
        int m_MinLength;

        public StringMinLengthAttribute(int lMinLength)
        {
            m_MinLength = lMinLength;
        }

        internal override string Check(object lValue)
        {
            string lString = lValue as string;
            // The bound is inclusive: a string exactly m_MinLength characters long passes.
            return lString != null && lString.Length < m_MinLength ? string.Format("is {0} characters long, shorter than {1}", lString.Length, m_MinLength) : null;
        }
    }

    /// <summary>
    /// The string must match the regular expression.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StringMatchAttribute : FieldRuleAttribute
    {
        string m_Pattern;

        public StringMatchAttribute(string lPattern)
        {
            m_Pattern = lPattern;
        }

        internal override string Check(object lValue)
        {
            string lString = lValue as string;
            // Regex.IsMatch succeeds on a match anywhere in the string, so "xaby" passes the
            // pattern "ab"; only a pattern anchored with ^ and $ constrains the whole value.
            return lString != null && !Regex.IsMatch(lString, m_Pattern) ? string.Format("\"{0}\" does not match {1}", lString, m_Pattern) : null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class GteIntAttribute : FieldRuleAttribute
    {
        int m_Min;

        public GteIntAttribute(int lMin)
        {
            m_Min = lMin;
        }

        internal override string Check(object lValue)
        {
            double lNumber;
            // Both sides compare as doubles, so fractions count: GteInt(0) on a float of -0.5
            // gives "is -0.5, less than 0", while a value equal to the bound passes.
            return TryGetNumber(lValue, out lNumber) && lNumber < m_Min ? string.Format("is {0}, less than {1}", lNumber, m_Min) : null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class GteFloatAttribute : FieldRuleAttribute
    {
        float m_Min;

        public GteFloatAttribute(float lMin)
        {
            m_Min = lMin;
        }

        internal override string Check(object lValue)
        {
            double lNumber;
            // The bound widens to double the same way a float field's value does, so a float field
            // equal to the bound passes.
            return TryGetNumber(lValue, out lNumber) && lNumber < m_Min ? string.Format("is {0}, less than {1}", lNumber, m_Min) : null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class LteFloatAttribute : FieldRuleAttribute
    {
        float m_Max;

        public LteFloatAttribute(float lMax)
        {
            m_Max = lMax;
        }

        internal override string Check(object lValue)
        {
            double lNumber;
            // Like the lower bounds this is inclusive: only a value strictly above m_Max fails,
            // and a non-numeric value passes.
            return TryGetNumber(lValue, out lNumber) && lNumber > m_Max ? string.Format("is {0}, more than {1}", lNumber, m_Max) : null;
        }
    }
}
