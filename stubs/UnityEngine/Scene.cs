// Stand-in for the Unity engine: plain scene data (Animator, Light, RenderSettings, Camera, Material,
// SkinnedMeshRenderer, Terrain, InteractiveCloth). Each keeps its values; nothing is animated or drawn.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly SortedDictionary<string, object> parameters = new SortedDictionary<string, object>();

        public float speed = 1;
        public string playing = "";

        public void Play(string stateName) { playing = stateName; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Animator state={0} speed={1} {2}", playing, speed,
                string.Join(" ", parameters.Select(p => p.Key + "=" + string.Format(CultureInfo.InvariantCulture, "{0:0.##}", p.Value))));
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;

        public override string ToString() { return "Light color=" + color; }
    }

    public static class RenderSettings
    {
        public static Color ambientLight = Color.gray;
    }

    public class Camera : Behaviour
    {
        public static Camera current;
        public Color backgroundColor = Color.black;

        public override string ToString() { return "Camera backgroundColor=" + backgroundColor; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector3> vectors = new Dictionary<string, Vector3>();

        public Color color = Color.white;

        public void SetVector(string propertyName, Vector3 vector) { vectors[propertyName] = vector; }

        public override string ToString()
        {
            return "Material color=" + color + string.Concat(vectors.Select(v => " " + v.Key + "=" + v.Value));
        }
    }

    public class SkinnedMeshRenderer : Component
    {
        Material instance;

        /// <summary>
        /// Gives a new white Material on first use, while Unity's material copies the renderer's
        /// shared material.
        /// </summary>
        public Material material { get { return instance ?? (instance = new Material()); } }

        public override string ToString() { return "SkinnedMeshRenderer " + material; }
    }

    public class Terrain : Component
    {
        public float detailObjectDistance = 80;

        public override string ToString() { return "Terrain detailObjectDistance=" + detailObjectDistance; }
    }

    public class InteractiveCloth : Component
    {
        public Vector3 externalAcceleration;

        public override string ToString() { return "InteractiveCloth externalAcceleration=" + externalAcceleration; }
    }
}
