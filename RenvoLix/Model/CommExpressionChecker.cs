/*
 * Regex-based format checks for text fields. Each method builds its pattern and returns whether
 * the whole input matches, checking only the shape of the text, not whether its values make sense.
 */
namespace RenvoLix.Model
{
    using System.Text.RegularExpressions;

    public class CommExpressionChecker
    {
        #region Constructor/Destructor

        public CommExpressionChecker()
        {
        }

        #endregion Constructor/Destructor

        /// <summary>
        /// Accepts one or more word characters, space separators and hyphens, such as "My clip-2",
        /// but rejects punctuation such as a dot.
        /// </summary>
        private bool IsWord(string strRawText, RegexOptions option)
        {
            string regularExpression = "^([\\w\\p{Zs}\\-]+)$";
            return Regex.IsMatch(strRawText, regularExpression, option);
        }

        /// <summary>
        /// IsValidInteger between 1 and 10 digits
        /// </summary>
        /// <param name="strRawText"></param>
        /// <returns></returns>
        private bool IsInt32(string strRawText)
        {
            string
                regularExpression = "^([\\d]{1,10})$";
            return Regex.IsMatch(strRawText, regularExpression);
        }

        /// <summary>
        ///  IsValidURL. Validate urls for http 
        /// </summary>
        /// <param name="strRawText"></param>
        /// <returns></returns>
        private bool IsValidURL(string strRawText)
        {
            string regularExpression =
                "^(http://[\\w\\.\\-\\:\\/]+)$";
            return Regex.IsMatch(strRawText, regularExpression, RegexOptions.IgnoreCase);
        }

        private bool IsValidZipcode(string strRawText)
        {
            string regularExpression = "^([)$";
            return Regex.IsMatch(strRawText, regularExpression);
        }

        public bool IsValidIPAddress(string address)
        {
            string regularExpression = "^([\\d]{1,3})(\\.[\\d]{1,3}){3}$";
            return Regex.IsMatch(address, regularExpression);
        }

        public bool IsValidIPAddressComposite(string part)
        {
            // Returns true unless the part is exactly one ASCII letter: "a" gives false, while
            // "ab" or "12" gives true.
            string regularExpression = "^([a-zA-Z]){1}$";
            return !System.Text.RegularExpressions.Regex.IsMatch(part, regularExpression);
        }

        public bool isEmailFormat(string rawText)
        {
            string regularExpression =
            "^([\\w-\\.]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([\\w-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$";
            return Regex.IsMatch(rawText, regularExpression);
        }

        public bool isIncrementFileName(string fileName)
        {
            // The pattern is not anchored at the start, so any name ending in an underscore plus
            // digits matches: "clip_12" gives true and "clip_" gives false.
            string regularExpression = @"(_[\d]+)$";
            return Regex.IsMatch(fileName, regularExpression);
        }
    }
}
