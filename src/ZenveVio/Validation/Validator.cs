using System;
using System.Collections;
using System.Reflection;

namespace ZenveVio.Validation
{
    /// <summary>
    /// Checks an object against the rules on its fields. For each object: the rule attributes of
    /// every field (its base classes' private ones included), then the [Validate] fields' objects
    /// in the same way, then the object's own IValidatable.Validate. All errors go to one
    /// builder, so an object's own checks see Valid false once anything before them failed.
    /// </summary>
    public static class Validator
    {
        const BindingFlags kFieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static ValidationResult Validate(object lObject)
        {
            ValidationResultBuilder lResult = new ValidationResultBuilder();
            if (FieldRuleAttribute.IsNull(lObject))
            {
                lResult.LogError("Validator: the object to validate is null");
            }
            else
            {
                ValidateObject(lObject, lObject.GetType().Name, lResult);
            }
            return lResult.Build();
        }

        static void ValidateObject(object lObject, string lPath, ValidationResultBuilder lResult)
        {
            for (Type lType = lObject.GetType(); lType != null && lType != typeof(object); lType = lType.BaseType)
            {
                foreach (FieldInfo lField in lType.GetFields(kFieldFlags))
                {
                    object lValue = lField.GetValue(lObject);
                    string lFieldPath = lPath + "." + lField.Name;

                    foreach (FieldRuleAttribute lRule in lField.GetCustomAttributes(typeof(FieldRuleAttribute), true))
                    {
                        string lProblem = lRule.Check(lValue);
                        if (lProblem != null)
                        {
                            lResult.LogError(string.Format("{0}: {1}", lFieldPath, lProblem));
                        }
                    }

                    if (lField.IsDefined(typeof(ValidateAttribute), true) && !FieldRuleAttribute.IsNull(lValue))
                    {
                        ValidateField(lValue, lFieldPath, lResult);
                    }
                }
            }

            IValidatable lValidatable = lObject as IValidatable;
            if (lValidatable != null)
            {
                lValidatable.Validate(lResult);
            }
        }

        /// <summary>
        /// A collection's non-null elements are validated one by one; any other value as itself.
        /// </summary>
        static void ValidateField(object lValue, string lPath, ValidationResultBuilder lResult)
        {
            IEnumerable lEnumerable = lValue as IEnumerable;
            if (lEnumerable == null || lValue is string)
            {
                ValidateObject(lValue, lPath, lResult);
                return;
            }

            int lIndex = 0;
            foreach (object lElement in lEnumerable)
            {
                if (!FieldRuleAttribute.IsNull(lElement))
                {
                    ValidateObject(lElement, string.Format("{0}[{1}]", lPath, lIndex), lResult);
                }
                lIndex++;
            }
        }
    }
}
