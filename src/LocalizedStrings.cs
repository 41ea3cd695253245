using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

[DebuggerNonUserCode]
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
internal sealed class LocalizedStrings
{
    private static ResourceManager resourceManager;
    private static CultureInfo culture;
    internal static ResourceManager ResourceManager
    {
        get
        {
            if (object.ReferenceEquals(resourceManager, null))
            {
                ResourceManager manager = new ResourceManager(StringResources.Get(2062143996), typeof(LocalizedStrings).Assembly);
                resourceManager = manager;
            }

            return resourceManager;
        }
    }

    internal static CultureInfo Culture
    {
        get
        {
            return culture;
        }
        set
        {
            culture = value;
        }
    }

    internal static Bitmap GetBitmap()
    {
        object obj = ResourceManager.GetObject(StringResources.Get(2062143987), culture);
        return (Bitmap)obj;
    }
}
