namespace SpExec.Common.Styles
{
    /// <summary>Calling UseMe makes a program reference (and so load and ship) this styles assembly.</summary>
    public static class AssemblyLoader
    {
        public static void UseMe()
        {
        }
    }
}
