// Stand-in for Unity's Standard Assets base camera follower and cross-platform input.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public abstract class AbstractTargetFollower : MonoBehaviour
    {
        public Transform m_Target;

        protected abstract void FollowTarget(float deltaTime);

        void LateUpdate()
        {
            if (m_Target) FollowTarget(Time.deltaTime);
        }
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    // src's "using" of this namespace needs a type in it.
    public static class CrossPlatformInputManager { }
}
