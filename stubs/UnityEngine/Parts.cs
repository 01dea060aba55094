// Stand-in for the Unity engine's physics, rendering, effects and audio parts that the scripts touch:
// they hold their state and simulate nothing.
namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        bool sleeping;

        public bool isKinematic;

        /// <summary>
        /// Forces and torques are dropped in this stub, unlike Unity, which applies them to the
        /// body in the physics step.
        /// </summary>
        public void AddRelativeForce(Vector3 force, ForceMode mode) { }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { }
        public void Sleep() => sleeping = true;
        public void WakeUp() => sleeping = false;
        public bool IsSleeping() => sleeping;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius;
    }

    // Made by the host for each collision it reports.
    public class Collision
    {
        public Collision(GameObject gameObject, Vector3 relativeVelocity)
        {
            this.gameObject = gameObject;
            this.relativeVelocity = relativeVelocity;
        }

        public GameObject gameObject { get; }
        public Vector3 relativeVelocity { get; }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material(string name) => this.name = name;

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        Material[] own;

        public Material[] sharedMaterials = new Material[0];

        // As in the engine, each renderer gets its own copies of its materials at first use.
        public Material[] materials => own ??= System.Array.ConvertAll(sharedMaterials, m => new Material(m));
    }

    public class ParticleSystem : Component
    {
        bool emitting = true;

        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) => this.system = system;

            public bool enabled
            {
                get => system.emitting;
                set => system.emitting = value;
            }
        }
    }

    public class LensFlare : Behaviour
    {
        public float brightness;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
