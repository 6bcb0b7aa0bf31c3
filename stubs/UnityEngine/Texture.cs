// Stand-in for Unity's Texture and Texture2D: a size and the encoded image bytes, no pixels.
namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public enum FilterMode { Bilinear }

    public enum TextureWrapMode { Clamp }

    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
    }

    public class Texture2D : Texture
    {
        /// <summary>The PNG or JPEG file last loaded, if any.</summary>
        public byte[] ImageBytes;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        /// <summary>Takes the size from a PNG or JPEG header; other data gives false and an 8x8 texture.</summary>
        public bool LoadImage(byte[] data)
        {
            int[] size = ImageSize(data);
            ImageBytes = size == null ? null : data;
            width = size == null ? 8 : size[0];
            height = size == null ? 8 : size[1];
            return size != null;
        }

        /// <summary>Reads the screen, which holds the frame only once it is drawn; before that Unity reports an error.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            if (PlayerLoop.Drawn) return;
            var error = new System.InvalidOperationException("ReadPixels: the screen is read before this frame is drawn");
            Debug.LogError(error.Message);
            PlayerLoop.Exceptions.Add(error);
        }

        public void Apply() { }

        /// <summary>The loaded JPEG, else a JPEG header of this texture's size with no scan data.</summary>
        public byte[] EncodeToJPG()
        {
            if (ImageBytes != null && ImageBytes[0] == 0xFF) return ImageBytes;
            return new byte[] { 0xFF, 0xD8, 0xFF, 0xC0, 0, 11, 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 1, 1, 0x11, 0, 0xFF, 0xD9 };
        }

        public int GetNativeTextureID() { return GetInstanceID(); }

        /// <summary>Width and height read from a PNG or JPEG header, or null.</summary>
        internal static int[] ImageSize(byte[] d)
        {
            if (d == null || d.Length < 12) return null;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G') return new[] { Be(d, 16, 4), Be(d, 20, 4) };
            if (d[0] != 0xFF || d[1] != 0xD8) return null;
            for (int i = 2; i + 8 < d.Length && d[i] == 0xFF;)
            {
                int m = d[i + 1];
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) return new[] { Be(d, i + 7, 2), Be(d, i + 5, 2) };
                i += 2 + Be(d, i + 2, 2);
            }
            return null;
        }

        static int Be(byte[] d, int at, int n)
        {
            int v = 0;
            for (int i = 0; i < n; i++) v = v << 8 | d[at + i];
            return v;
        }
    }
}
