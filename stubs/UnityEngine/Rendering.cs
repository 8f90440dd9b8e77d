// Stand-in for the Unity engine: camera, screen, renderers, materials, textures, sprites, lights, terrain, halo.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity rendering types with plain fields; the screen is fixed at 1920 by 1080, where
    /// Unity reports the real window size.
    /// </summary>
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (var go in Scene.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera cam && cam.enabled) return cam;
                return null;
            }
        }

        // x, y from 0 to 1 across the view, z the depth before the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(0.5f + v.x / (2 * v.z * tan * aspect), 0.5f + v.y / (2 * v.z * tan), v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    public class Halo : Behaviour { }

    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Vector2 mainTextureScale = Vector2.one;
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
    }

    public class Renderer : Behaviour
    {
        Material[] shared = new Material[1];

        /// <summary>
        /// Material and sharedMaterial are the same object here, while Unity's material gives the
        /// renderer its own copy.
        /// </summary>
        public Material material { get => shared.Length > 0 ? shared[0] : null; set => shared = new[] { value }; }
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => (Material[])shared.Clone(); set => shared = (Material[])value.Clone(); }
        public Material[] sharedMaterials { get => materials; set => materials = value; }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object
    {
        /// <summary>
        /// Always true here, unlike Unity, where an imported texture may be unreadable.
        /// </summary>
        public bool isReadable => true;
    }

    public class Texture2D : Texture
    {
        readonly int w, h;
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            w = width;
            h = height;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// The format and mipChain arguments are ignored.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public int width => w;
        public int height => h;

        // Coordinates wrap around (the default Repeat wrap mode).
        public Color GetPixel(int x, int y) => pixels[((y % h + h) % h) * w + (x % w + w) % w];

        public void SetPixels32(Color32[] colors)
        {
            for (int i = 0; i < pixels.Length; i++) pixels[i] = colors[i];
        }

        /// <summary>
        /// Does nothing here, where Unity uploads the pixels to the graphics card.
        /// </summary>
        public void Apply() { }

        // The screen is blank black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    if (destX + x < w && destY + y < h) pixels[(destY + y) * w + destX + x] = Color.black;
        }
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
    }

    public class TerrainData : Object
    {
        public Vector3 size = new Vector3(1000, 600, 1000);
        int alphaResolution = 16, layers = 1;
        float[,,] alphamaps = new float[16, 16, 1];

        public int heightmapResolution { get; set; } = 33;
        public int heightmapWidth => heightmapResolution;
        public int heightmapHeight => heightmapResolution;

        public int alphamapResolution
        {
            get => alphaResolution;
            set { alphaResolution = value; alphamaps = new float[value, value, layers]; }
        }

        // The layer count is that of the maps given to SetAlphamaps (no terrain layer assets here).
        public int alphamapLayers => layers;

        public int alphamapWidth => alphaResolution;
        public int alphamapHeight => alphaResolution;

        // A block [height, width, layers] starting at (x, y).
        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            var block = new float[height, width, layers];
            for (int i = 0; i < height; i++)
                for (int j = 0; j < width; j++)
                    for (int l = 0; l < layers; l++)
                        block[i, j, l] = alphamaps[y + i, x + j, l];
            return block;
        }

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            if (map.GetLength(2) != layers)
            {
                layers = map.GetLength(2);
                alphamaps = new float[alphaResolution, alphaResolution, layers];
            }
            for (int i = 0; i < map.GetLength(0); i++)
                for (int j = 0; j < map.GetLength(1); j++)
                    for (int l = 0; l < map.GetLength(2); l++)
                        alphamaps[y + i, x + j, l] = map[i, j, l];
        }
    }
}
