namespace Dordevel
{
    /// <summary>
    /// Switches the SDK's own logging (Dordevel.Debug); off unless turned on.
    /// </summary>
    public static class DordevelSettings
    {
        public static bool Logging = false;
    }
}
