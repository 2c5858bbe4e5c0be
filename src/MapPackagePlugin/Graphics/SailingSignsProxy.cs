/*
 * Lets bindings reach one object held in a static field through an instance.
 */
namespace MapPackagePlugin.Graphics
{
    public class SailingSignsProxy
    {
        public static object SailingSignsStaticInstace;
        public object SailingSignsInstance
        {
            get { return SailingSignsStaticInstace; }
        }
    }
}
