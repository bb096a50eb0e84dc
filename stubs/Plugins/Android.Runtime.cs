// Stand-in for Mono.Android's Android.Runtime (there is no Android workload here): the Android
// head's generated Resource class calls ResourceIdManager.UpdateIdValues(), which does nothing
// off a phone.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
