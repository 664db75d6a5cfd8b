// Stand-in for Microsoft.AspNet.Web.Optimization, which is not served here: the members that
// App_Start/BundleConfig.cs calls. Bundles keep their virtual paths; nothing is minified or served.
using System.Collections.Generic;

namespace System.Web.Optimization
{
    public class Bundle
    {
        public Bundle(string virtualPath) { Path = virtualPath; }

        public string Path { get; private set; }

        public IList<string> Files { get; } = new List<string>();

        public Bundle Include(params string[] virtualPaths)
        {
            foreach (string virtualPath in virtualPaths)
                Files.Add(virtualPath);
            return this;
        }
    }

    public class ScriptBundle : Bundle
    {
        public ScriptBundle(string virtualPath) : base(virtualPath) { }
    }

    public class StyleBundle : Bundle
    {
        public StyleBundle(string virtualPath) : base(virtualPath) { }
    }

    public class BundleCollection : List<Bundle>
    {
    }

    public static class BundleTable
    {
        public static BundleCollection Bundles { get; } = new BundleCollection();

        public static bool EnableOptimizations { get; set; }
    }
}
