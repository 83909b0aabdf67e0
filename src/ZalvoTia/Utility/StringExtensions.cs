namespace ZalvoTia.Utility
{

    /// <summary>
    /// Common string extensions.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Capitalizes the first character of a string
        /// </summary>
        /// <param name="input">A string value on which this extension method acts.</param>
        /// <returns>A string with the first character capitalized or an empty string if input is null or empty</returns>
        public static string FirstCharToUpper(this string input)
        {
            // A null input also yields an empty string, so callers never get null back.
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }

            // Uses the current culture and leaves the rest unchanged, so "hello world" becomes
            // "Hello world".
            return input.Substring(0, 1).ToUpper() + input.Substring(1);
        }
        /// <summary>
        /// Makes the first character of a string lowercase
        /// </summary>
        /// <param name="input">A string value on which this extension method acts.</param>
        /// <returns>A string with the first character lowercased or an empty string if input is null or empty</returns>
        public static string FirstCharToLower(this string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }

            // Only the first character changes, so "ABC" becomes "aBC".
            return input.Substring(0, 1).ToLower() + input.Substring(1);
        }
    }
}
