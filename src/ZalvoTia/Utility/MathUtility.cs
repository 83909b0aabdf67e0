namespace ZalvoTia.Utility
{
    public static class MathUtility
    {
        /// <summary>
        /// The sum of the values, 0 for none.
        /// </summary>
        public static float Total(float[] values)
        {
            float total = 0;
            for (int i = 0; i < values.Length; i++)
            {
                total += values[i];
            }
            return total;
        }
    }
}
