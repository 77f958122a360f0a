using System;

namespace Helper
{
    public class XMath
    {
        public static double ConvertRad(double angleD)
        {
            return angleD * Math.PI / 180;
        }

        public static string ToSignificantDigits(double value, int significant_digits)
        {
            const string DOT = ".";
            if (epsilon.IsZero(value)) return "0"; // obviously
            // the idea is to convert to string in the form of 0.0##
            // first round to (number preceding DOT) + (significant_digits)
            var rounded_string = System.Convert.ToDouble(
                        string.Format("{0:G" + significant_digits.ToString() + "}", value))
                        .ToString("F99");
            // remove trailing zeros
            string trimmed_string = rounded_string.TrimEnd(new char[] { '0' });
            // remove DOT and sign
            string digits = trimmed_string.Replace(DOT, "")
                        .TrimStart(new char[] { '-', '0' });
            // if there were not enough numbers
            // add zeros at the end
            if (significant_digits > digits.Length)
            {
                trimmed_string += new string('0', significant_digits - digits.Length);
            }
            else if ((significant_digits <= digits.Length) &&
                     trimmed_string.EndsWith(DOT))
            {
                trimmed_string = trimmed_string.Substring(0, trimmed_string.Length - 1);
            }
            return trimmed_string;
        }
    }
}
