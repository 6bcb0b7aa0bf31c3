// Stand-in for Unity's Camera: the main camera and rays through screen points.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>The first enabled camera of an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType(typeof(Camera))) if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>A ray from the camera's position through a screen pixel, for a perspective camera looking along its forward.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var dir = new Vector3((2f * p.x / Screen.width - 1f) * h * aspect, (2f * p.y / Screen.height - 1f) * h, 1f);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }
}
