/*
 * Holds the current bundle version as a compile-time constant string.
 */
namespace QAssetBundle
{
    /// <summary>
    /// 当前包的版本号
    /// </summary>
    public static class CurrentBundleVersion
    {
        public const string version = "1.0.0";
    }
}
