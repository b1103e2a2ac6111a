/*
 * Helper for optional settings that stores either the given value or a default, and records
 * whether a value was given.
 */
namespace SolleVex.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;

    public class ConfigurationElementBase
    {
        public static void setOptProp<T>(ref T field, ref bool fieldSet, T value,
            T defaultValue)
        {
            // When T is a non-nullable value type, value is never null, so fieldSet always becomes
            // true.
            if (value == null)
            {
                fieldSet = false;
                field = defaultValue;
            }
            else
            {
                fieldSet = true;
                field = value;
            }
        }
    }
}
