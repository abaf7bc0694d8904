namespace Brarelor.WELVALIX
{
    /// <summary>
    /// A converter that builds the championship directly in memory through the context.
    /// </summary>
    public interface INativeConverter : ILogConverter
    {
        /// <summary>
        /// Converts the championship natively in memory using the provided plugin context
        /// </summary>
        /// <param name="context">The plugin context used for communcating with welvalix</param>
        void ConvertToChampionship(NativePluginContext context);
    }
}
