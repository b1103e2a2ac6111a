// Stand-in for Excel (Microsoft Excel's object model) written for this project, not Microsoft's
// interop assembly. One cell's contents, and how Excel types what is written and shows what is held.

using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    internal sealed class CellData
    {
        // A double, bool or string, or null when empty; a date is held as its OLE Automation number.
        public object Value;
        public bool IsDate;
        // The number format, null for General.
        public string Format;
        public Comment Comment;

        public bool IsEmpty => Value == null && Format == null && Comment == null;

        public bool IsUsed => Value != null || Comment != null;

        public object GetValue()
        {
            return IsDate ? DateTime.FromOADate((double)Value) : Value;
        }

        public string GetText()
        {
            if (Value == null)
            {
                return "";
            }
            if (Value is bool b)
            {
                return b ? "TRUE" : "FALSE";
            }
            return Value as string ?? NumberFormats.Show((double)Value, Format);
        }

        // Strings are read as Excel reads typed input: a leading apostrophe keeps the rest as text,
        // a cell formatted "@" keeps text as text, otherwise numbers and TRUE/FALSE are converted.
        // Numeric types become double; a DateTime becomes a date and, on a General cell, gets a
        // date format, as Excel gives it.
        public void SetValue(object value)
        {
            IsDate = false;
            if (value == null || value is Missing || value is DBNull)
            {
                Value = null;
            }
            else if (value is string text)
            {
                Value = FromText(text);
            }
            else if (value is bool)
            {
                Value = value;
            }
            else if (value is DateTime date)
            {
                Value = date.ToOADate();
                IsDate = true;
                if (Format == null)
                {
                    Format = date.TimeOfDay == TimeSpan.Zero ? "m/d/yyyy" : "m/d/yyyy h:mm";
                }
            }
            else if (IsNumber(value))
            {
                Value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            else
            {
                throw new COMException("Type mismatch. (Exception from HRESULT: 0x80020005 (DISP_E_TYPEMISMATCH))", unchecked((int)0x80020005));
            }
        }

        private object FromText(string text)
        {
            if (text.Length == 0)
            {
                return null;
            }
            if (text[0] == '\'')
            {
                return text.Substring(1);
            }
            if (Format == "@")
            {
                return text;
            }
            if (string.Equals(text, "TRUE", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (string.Equals(text, "FALSE", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number)
                && !double.IsNaN(number) && !double.IsInfinity(number))
            {
                return number;
            }
            return text;
        }

        // Enums count as numbers (their type code is the underlying integer type), as COM passes them.
        private static bool IsNumber(object value)
        {
            switch (Convert.GetTypeCode(value))
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }
    }
}
