// Stand-in for the Unity engine's particle system: play state and the time it has been simulated.
namespace UnityEngine {
    public sealed class ParticleSystem : Component {
        public struct MainModule {
            private readonly ParticleSystem _owner;

            internal MainModule(ParticleSystem owner) {
                _owner = owner;
            }

            public bool loop { get { return _owner._loop; } set { _owner._loop = value; } }
        }

        private bool _loop = true;

        public MainModule main { get { return new MainModule(this); } }
        public float startLifetime { get; set; } = 5f;
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        public bool enableEmission { get; set; } = true;

        public void Play() {
            isPlaying = true;
        }

        public void Stop() {
            isPlaying = false;
        }

        /// <summary>Advances the system by t seconds; restart rewinds it first.</summary>
        public void Simulate(float t, bool withChildren, bool restart) {
            if (restart) {
                time = 0f;
            }
            time += t;
        }
    }
}
