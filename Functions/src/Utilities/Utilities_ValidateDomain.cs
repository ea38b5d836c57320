namespace Functions.Utilities
{
    /// <summary>
    /// Tells whether the computer belongs to the maker's own network domain, which the programmer
    /// and developer flags require. Stand-in: that domain is not known here, so the check always
    /// refuses.
    /// </summary>
    public static class Utilities_ValidateDomain
    {
        public static bool Validate()
        {
            return false;
        }
    }
}
