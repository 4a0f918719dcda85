#nullable enable
using System.Resources;

namespace RandomFileWatch.Properties;

/// <summary>
/// Typed access to Properties/Resources.resx.
/// </summary>
internal static class Resources
{
    private static ResourceManager? _resourceManager;

    internal static ResourceManager ResourceManager =>
        _resourceManager ??= new ResourceManager("RandomFileWatch.Properties.Resources", typeof(Resources).Assembly);

    internal static Bitmap shrink => (Bitmap)ResourceManager.GetObject("shrink")!;
}
