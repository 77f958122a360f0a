namespace Helper
{
    /// <summary>
    /// Tolerance comparisons. The bands are exclusive: a difference of exactly Value is not zero.
    /// Decimal uses a much wider 0.1 band. The fields are mutable statics shared by all callers.
    /// </summary>
    public struct epsilon
    {
        public static double Value = 0.0001;
        public static float ValueF = 0.0001f;
        public static decimal ValueDecimal = 0.1m;


        public static bool IsZero(double number)
        {
            return number > -epsilon.Value && number < epsilon.Value;
        }

        public static bool IsZero(float number)
        {
            return number > -epsilon.ValueF && number < epsilon.ValueF;
        }

        public static bool IsZero(decimal number)
        {
            return number > -epsilon.ValueDecimal && number < epsilon.ValueDecimal;
        }

        /// <summary>
        /// Example: 1.00005 and 1.0 count as equal.
        /// </summary>
        public static bool AreEqual(double number1, double number2)
        {
            return epsilon.IsZero(number1 - number2);
        }

        public static bool AreEqual(float number1, float number2)
        {
            return epsilon.IsZero(number1 - number2);
        }

        public static bool GreaterEqual(double number1, double number2)
        { 
            return IsZero(number1 - number2) || number1 > number2;
        }

        public static bool GreaterEqual(float number1, float number2)
        { 
            return IsZero(number1 - number2) || number1 > number2;
        }

        public static bool GreaterEqual(decimal number1, decimal number2)
        {
            return IsZero(number1 - number2) || number1 > number2;
        }

        /// <summary>
        /// True only when number1 exceeds number2 by at least the tolerance.
        /// </summary>
        public static bool Greater(double number1, double number2)
        {
            return IsZero(number1 - number2) == false && number1 > number2;
        }

        public static bool Greater(float number1, float number2)
        {
            return IsZero(number1 - number2) == false && number1 > number2;
        }
    }
}
