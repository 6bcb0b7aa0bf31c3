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
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) { return Input.GetAxis(name); }
    }
}
