/*
 * Steps a ParticleSystem by hand with Singleton.TimeMachine.deltaTimeReal each frame; a
 * non-looping system is stopped and rewound once its tracked play time passes the start lifetime.
 */
using UnityEngine;

public class ParticleUpdater : MonoBehaviour {
    private ParticleSystem _particleSystem;

    private void Awake() {
        _particleSystem = GetComponent<ParticleSystem>();
    }

    private void OnEnable() {
        // Restart is true, so enabling begins a fresh simulation advanced by one step.
        _particleSystem.Simulate(Singleton.TimeMachine.deltaTimeReal, false, true);
    }

    private float _playTime;

    void Start() {
        _playTime = 0.0f;
    }

    void Update() {
        if (_particleSystem.main.loop == false && _playTime > _particleSystem.startLifetime) {
            _particleSystem.Stop();
            _particleSystem.time = 0.0f;
            _playTime = 0.0f;
        } else {
            _particleSystem.Simulate(Singleton.TimeMachine.deltaTimeReal, false, false);
            _playTime += Singleton.TimeMachine.deltaTimeReal;
        }
    }
}
