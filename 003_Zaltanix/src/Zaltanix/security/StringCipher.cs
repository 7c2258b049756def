namespace zaltanix.security
{
    public static class StringCipher
    {
        /// <summary>
        /// The cipher and its key are not part of these scripts: the data is handed back as stored.
        /// </summary>
        public static string Decrypt(string data, string key)
        {
            return data;
        }
    }
}
