// Stand-in for Windows Media Center (the host program, not rebuilt). This type only
// makes the Microsoft.MediaCenter.Extensibility namespace exist; the add-in uses nothing in it.
namespace Microsoft.MediaCenter.Extensibility
{
    public static class ExtensibilityNamespace
    {
    }
}
