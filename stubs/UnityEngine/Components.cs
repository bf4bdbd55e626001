// Stand-in for the engine's built-in components (UnityEngine). Nothing is drawn and no sound is
// played: the camera turns screen points into rays, colliders are spheres for the trigger
// contacts in Engine.cs, and an audio source prints the clip it would play.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        /// <summary>Vertical, in degrees.</summary>
        public float fieldOfView = 60f;

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first camera of the active objects.</summary>
        public static Camera main => Engine.Objects.Where(o => o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = position.x / Screen.width * 2f - 1f, y = position.y / Screen.height * 2f - 1f;
            Quaternion r = transform.rotation;
            if (orthographic)
            {
                Vector3 offset = new Vector3(x * orthographicSize * aspect, y * orthographicSize, 0f);
                return new Ray(transform.position + r * offset, r * Vector3.forward);
            }
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            return new Ray(transform.position, r * new Vector3(x * tan * aspect, y * tan, 1f));
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material() { }
        public Material(Material source) { color = source.color; }

        public void SetTextureScale(string name, Vector2 scale) { }
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
        private bool ownMaterial;

        /// <summary>This renderer's own copy of the shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial)
                    sharedMaterial = new Material(sharedMaterial);
                ownMaterial = true;
                return sharedMaterial;
            }
        }
    }

    public class Animator : Component
    {
        public void SetTrigger(string name) { }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void PlayDelayed(float delay) => Console.WriteLine(delay > 0f ? $"sound {clip.name} in {delay} s" : "sound " + clip.name);
    }
}
