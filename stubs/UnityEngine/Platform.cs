// Stand-in for Unity's RuntimePlatform and NetworkReachability (Application.platform, Application.internetReachability).
namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
}
