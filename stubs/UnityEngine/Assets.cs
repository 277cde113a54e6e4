// A plain stand-in for the Unity engine: meshes, materials, shaders and the components that hold them.
// Nothing is rendered; each keeps what it is given.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object {}

    public class Shader : Object
    {
        private static Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// One Shader a name, made on first use.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if(!_shaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                _shaders[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public Vector2[] uv;
        public Color[] colors;
        public int[] triangles;

        public Mesh()
        {
            Clear();
        }

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            colors = new Color[0];
            triangles = new int[0];
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;

        /// <summary>
        /// Gives this renderer its own copy of the material.
        /// </summary>
        public Material material{
            set{ sharedMaterial = new Material(value); }
        }
    }

    public class MeshRenderer : Renderer {}

    public class AudioSource : Component
    {
        public bool isPlaying{ get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Loads the file under the program's Resources folder with that path and any extension,
        /// as a Material named after the file, or null when there is none.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if(type != typeof(Material) || !Directory.Exists(folder)
               || Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length == 0)
                return null;

            Material material = new Material((Shader)null);
            material.name = Path.GetFileName(path);
            return material;
        }
    }
}
