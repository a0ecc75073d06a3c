namespace Happy_BuYu.Game
{
    public class BY_Stringutil
    {
        /// <summary>
        /// A fixed-length string from the server, cut at its first '\0' and without the blanks
        /// around it.
        /// </summary>
        public static string ReduceSurplus(string str)
        {
            if (str == null)
            {
                return string.Empty;
            }
            int iEnd = str.IndexOf('\0');
            if (iEnd >= 0)
            {
                str = str.Substring(0, iEnd);
            }
            return str.Trim();
        }
    }
}
