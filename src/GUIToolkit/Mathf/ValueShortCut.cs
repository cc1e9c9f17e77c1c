/*
 * Extension methods that shorten numbers to text with a B, M or K suffix, checking the thresholds
 * from the largest down. ShortForValue uses the default ToString of the scaled value;
 * ShortForFormatValue applies a caller's composite format such as "{0:F1}". Only positive
 * thresholds are tested, so negative numbers are never shortened.
 */
using System;
using UnityEngine.UI;

namespace GUIToolkit.Mathf
{
    public static class ValueShortCut
    {

        /// <summary>
        /// 1500 gives "1.5K". 2,345,678 gives "2.345678M", since no rounding is applied.
        /// </summary>
        public static string ShortForValue(this int value)
        {
            if (value >= 1000000000)
            {
                // Dividing by a double literal keeps the fraction, so 1,500,000,000 gives 1.5 and
                // not 1.
                return (value / 1000000000.0).ToString() + "B";
            }
            else if (value >= 1000000)
            {
                return (value / 1000000.0).ToString() + "M";
            }
            else if (value >= 1000)
            {
                return (value / 1000.0).ToString() + "K";
            }
            else
            {
                return value.ToString();
            }
        }

        /// <summary>
        /// B is the largest suffix, so 2,000,000,000,000 gives "2000B".
        /// </summary>
        public static string ShortForValue(this long value)
        {
            if (value >= 1000000000)
            {
                return (value / 1000000000.0).ToString() + "B";
            }
            else if (value >= 1000000)
            {
                return (value / 1000000.0).ToString() + "M";
            }
            else if (value >= 1000)
            {
                return (value / 1000.0).ToString() + "K";
            }
            else
            {
                return value.ToString();
            }
        }

        /// <summary>
        /// The float is widened to double before dividing, so the digits shown come from the
        /// float's stored value.
        /// </summary>
        public static string ShortForValue(this float value)
        {
            if (value >= 1000000000)
            {
                return (value / 1000000000.0).ToString() + "B";
            }
            else if (value >= 1000000)
            {
                return (value / 1000000.0).ToString() + "M";
            }
            else if (value >= 1000)
            {
                return (value / 1000.0).ToString() + "K";
            }
            else
            {
                return value.ToString();
            }
        }

        /// <summary>
        /// With "{0:F1}", 2,345,678 gives "2.3M". The format text is built before the suffix is
        /// appended.
        /// </summary>
        public static string ShortForFormatValue(this int value, string format)
        {
            if (value >= 1000000000)
            {
                return String.Format(format, value / 1000000000.0) + "B";
            }
            else if (value >= 1000000)
            {
                return String.Format(format, value / 1000000.0) + "M";
            }
            else if (value >= 1000)
            {
                return String.Format(format, value / 1000.0) + "K";
            }
            else
            {
                // Below 1000 the number is formatted unscaled, so "{0:F1}" turns 999 into "999.0".
                return String.Format(format, value);
            }
        }

        public static string ShortForFormatValue(this long value, string format)
        {
            if (value >= 1000000000)
            {
                return String.Format(format, value / 1000000000.0) + "B";
            }
            else if (value >= 1000000)
            {
                return String.Format(format, value / 1000000.0) + "M";
            }
            else if (value >= 1000)
            {
                return String.Format(format, value / 1000.0) + "K";
            }
            else
            {
                return String.Format(format, value);
            }
        }

        public static string ShortForFormatValue(this float value, string format)
        {
            if (value >= 1000000000)
            {
                return String.Format(format, value / 1000000000.0) + "B";
            }
            else if (value >= 1000000)
            {
                return String.Format(format, value / 1000000.0) + "M";
            }
            else if (value >= 1000)
            {
                return String.Format(format, value / 1000.0) + "K";
            }
            else
            {
                return String.Format(format, value);
            }
        }

        
    }
}
