// Stand-in for the Unity engine's camera, renderers, sprites, animator and audio: nothing is drawn
// or heard. Visibility comes from the main camera's view; an animator keeps its parameters and may
// play one clip; a sound played prints its clip's name. Only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A named blank placeholder.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// A named blank placeholder.
    /// </summary>
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Host.Print("sound: " + clip.name);
        }
    }

    /// <summary>
    /// Sees the plane z = 0 from its distance: half height = distance x tan(fov / 2), width 16/9 of
    /// the height.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get { return Host.InScene<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        internal bool Sees(Bounds box)
        {
            var pos = transform.position;
            var halfHeight = Math.Abs(pos.z) * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            var halfWidth = halfHeight * 16f / 9f;
            return box.max.x >= pos.x - halfWidth && box.min.x <= pos.x + halfWidth
                && box.max.y >= pos.y - halfHeight && box.min.y <= pos.y + halfHeight;
        }
    }

    public class Renderer : Component
    {
        private bool _wasVisible;

        /// <summary>
        /// A 1 x 1 box at the object's position, scaled by its scale.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                var pos = transform.position;
                var scale = transform.lossyScale;
                var half = new Vector3(Math.Abs(scale.x) / 2f, Math.Abs(scale.y) / 2f, Math.Abs(scale.z) / 2f);
                return new Bounds { min = pos - half, max = pos + half };
            }
        }

        public bool isVisible
        {
            get
            {
                var cam = Camera.main;
                return cam != null && gameObject.activeInHierarchy && !gameObject.IsPrefab && cam.Sees(bounds);
            }
        }

        /// <summary>
        /// OnBecameInvisible goes to the object in the frame it stops being visible.
        /// </summary>
        internal static void UpdateVisibility()
        {
            foreach (var r in Host.InScene<Renderer>())
            {
                var visible = r.isVisible;
                if (r._wasVisible && !visible) Host.Send(r.gameObject, "OnBecameInvisible");
                r._wasVisible = visible;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    /// <summary>
    /// Keeps its parameters. Its one clip, if the host gives it one, starts over at each activation;
    /// at its end the clip's event goes to the object and its behaviours get OnStateExit.
    /// </summary>
    public class Animator : Behaviour
    {
        [SerializeField]
        private float _clipLength;
        [SerializeField]
        private string _clipEvent;
        [SerializeField]
        private StateMachineBehaviour[] _behaviours = new StateMachineBehaviour[0];

        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private float _clipTime;

        internal void SetClip(float length, string eventName, params StateMachineBehaviour[] behaviours)
        {
            _clipLength = length;
            _clipEvent = eventName;
            _behaviours = behaviours;
        }

        public void SetBool(string name, bool value)
        {
            _parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            _parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            _parameters[name] = "trigger";
        }

        public void ResetTrigger(string name)
        {
            _parameters.Remove(name);
        }

        internal string Describe()
        {
            return string.Join(" ", _parameters.Where(p => !false.Equals(p.Value))
                .Select(p => p.Value is bool ? p.Key : p.Value is int ? p.Key + "=" + p.Value : p.Key + "!"));
        }

        internal void Restart()
        {
            _clipTime = 0f;
        }

        internal static void StepClips(float dt)
        {
            foreach (var animator in Host.InScene<Animator>().Where(a => a._clipLength > 0f && a._clipTime < a._clipLength))
            {
                animator._clipTime += dt;
                if (animator._clipTime < animator._clipLength) continue;
                if (!string.IsNullOrEmpty(animator._clipEvent)) Host.Send(animator.gameObject, animator._clipEvent);
                foreach (var behaviour in animator._behaviours) behaviour.OnStateExit(animator, new AnimatorStateInfo(), 0);
            }
        }
    }
}
