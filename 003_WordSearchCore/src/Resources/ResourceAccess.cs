/*
 * Returns a new Res instance on every call to GetResources.
 */
namespace WordSearch.Core.Resources
{
    public class ResourceAccess
    {
        public static Res GetResources()
        {
            return new Res();
        }
    }
}
