namespace GarreBex.BusinessLayer.Utility
{
    public static class Constants
    {
        /// <summary>Name of the function stored for an auto test that brought no functions; it is never shown.</summary>
        public const string PlaceholderFunction = "PlaceholderFunction";
    }
}
