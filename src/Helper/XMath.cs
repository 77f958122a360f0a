using System;

namespace Helper
{
    public class XMath
    {
        public static double ConvertRad(double angleD)
        {
            var angleR = angleD * Math.PI / 180;
            return (angleR);
        }

        public static string ToSignificantDigits(double value, int significant_digits)
        {
            const string DOT = ".";
            if (epsilon.IsZero(value)) return "0"; // obviously
            // the idea is to convert to string in the form of 0.0##
            // first round to (number preceding DOT) + (significant_digits)
            var rounded_string = System.Convert.ToDouble(
                        string.Format("{0:G" + significant_digits.ToString() + "}", value))
                        .ToString("F" + 99.ToString()); string
            // remove trailing zeros
            afterDot = rounded_string.TrimEnd(new char[] { '0' }); string
            // remove DOT and sign
            beforeDot = afterDot.Replace(DOT, "")
                        .TrimStart(new char[] { '-', '0' });
            // if there were not enough numbers
            // add zeros at the end
            if (significant_digits > beforeDot.Length)
            {
                afterDot += new string('0', significant_digits - beforeDot.Length);
            }
            else if ((significant_digits <= beforeDot.Length) &&
                     afterDot.EndsWith(DOT))
            {
                afterDot = afterDot.Substring(0, afterDot.Length - 1);
            }
            return afterDot;
        }
    }
}
