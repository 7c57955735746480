// Stand-in for the Unity engine's animation, particles, materials, camera, audio and textures: state only, no output but a printed sound
// and particles that print when they play, stop or change size.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
    public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

    public class AnimationClip : Object {
        public float length;
        public WrapMode wrapMode;
        public AnimationClip(string name, float length, WrapMode wrapMode = WrapMode.Once) {
            this.name = name;
            this.length = length;
            this.wrapMode = wrapMode;
        }
    }

    public class AnimationState {
        public string name;
        public float length;
        public float normalizedTime;
        public float speed = 1f;
        public WrapMode wrapMode;
        internal float _start;
    }

    public class Animation : Behaviour {
        readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        AnimationState _playing;

        public AnimationClip clip { get; set; }

        // host side: a clip the scene holds
        public void AddClip(AnimationClip c, string clipName) {
            _states[clipName] = new AnimationState { name = clipName, length = c.length, wrapMode = c.wrapMode };
            if (clip == null) clip = c;
        }

        public AnimationState this[string clipName] => _states.TryGetValue(clipName, out AnimationState s) ? s : null;

        public bool isPlaying {
            get {
                if (_playing == null) return false;
                if (_playing.wrapMode == WrapMode.Loop || _playing.wrapMode == WrapMode.PingPong) return true;
                return (Time.time - _playing._start) * _playing.speed < _playing.length;
            }
        }

        public bool Play() => clip != null && Play(clip.name);

        public bool Play(string clipName) {
            _playing = this[clipName];
            if (_playing == null) return false;
            _playing._start = Time.time;
            // normalizedTime stays 0 after Play in this stub, unlike Unity, where it advances as
            // the clip plays.
            _playing.normalizedTime = 0f;
            return true;
        }

        public void Stop() {
            _playing = null;
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which applies the current animation state to the
        /// object.
        /// </summary>
        public void Sample() { }
    }

    public class ParticleSystem : Component {
        MinMaxCurve _startSize = new MinMaxCurve(1f);

        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule(this);

        /// <summary>
        /// Plays only this system, unlike Unity, whose Play() also plays child particle systems by
        /// default.
        /// </summary>
        public void Play() {
            isPlaying = true;
            Print("play");
        }

        public void Stop() {
            isPlaying = false;
            Print("stop");
        }

        void Print(string what) {
            Console.WriteLine("[particles] " + (transform.parent == null ? "" : transform.parent.name + "/") + name + " " + what);
        }

        public struct MinMaxCurve {
            public float constant;
            public MinMaxCurve(float constant) {
                this.constant = constant;
            }
        }

        public struct MainModule {
            readonly ParticleSystem _system;
            internal MainModule(ParticleSystem system) {
                _system = system;
            }
            public MinMaxCurve startSize {
                get => _system._startSize;
                set {
                    _system._startSize = value;
                    _system.Print("size " + value.constant.ToString("0.##", CultureInfo.InvariantCulture));
                }
            }
        }
    }

    public class Material : Object {
        readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        public void SetColor(string propertyName, Color color) {
            _colors[propertyName] = color;
        }
    }

    public class Renderer : Component {
        public Material material { get; set; } = new Material();
    }

    // an orthographic camera: the screen's pixels onto the world around its position
    public class Camera : Behaviour {
        public float orthographicSize { get; set; } = 5f;

        // the first enabled camera of the scene (tags are not kept)
        public static Camera main {
            get {
                List<Camera> cameras = Host.Active<Camera>();
                return cameras.Count > 0 ? cameras[0] : null;
            }
        }

        float Unit => 2f * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p) {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * Unit, c.y + (p.y - Screen.height / 2f) * Unit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w) {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / Unit + Screen.width / 2f, (w.y - c.y) / Unit + Screen.height / 2f, w.z - c.z);
        }
    }

    public class AudioClip : Object {
        public float length;
        public AudioClip(string name, float length) {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour {
        public void PlayOneShot(AudioClip clip) {
            Console.WriteLine("[sound] " + clip.name);
        }
    }

    public class Texture : Object {
        public int width, height;
    }

    public class Texture2D : Texture {
        public Texture2D(int width, int height) {
            this.width = width;
            this.height = height;
        }
    }
}
