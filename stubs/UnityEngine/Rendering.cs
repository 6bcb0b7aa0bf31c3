// Stand-in for Unity's renderers, sprites, materials, shaders, lights and render settings.
namespace UnityEngine
{
    public enum HideFlags { NotEditable = 8, HideAndDontSave = 61 }

    public class Renderer : Component
    {
        Material mat;

        public Material material { get { return mat ?? (mat = new Material(Shader.Find("Standard"))); } set { mat = value; } }

        /// <summary>World box of a unit mesh at the transform's position and scale.</summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object
    {
        public Bounds bounds;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            var size = new Vector3(rect.width / 100f, rect.height / 100f, 0f);
            return new Sprite { bounds = new Bounds(Vector3.Scale(new Vector3(0.5f - pivot.x, 0.5f - pivot.y, 0f), size), size) };
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, unlike Unity, which returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;

        public Material(Shader shader) { this.shader = shader; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public static class RenderSettings
    {
        public static Color ambientSkyColor = new Color(0.2f, 0.2f, 0.2f);
    }
}
