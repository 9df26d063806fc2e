/*
 * Detects the player arriving at a landing spot and animates a looping set of guide rings above
 * it. When the current vehicle or character enters the trigger, it raises a
 * LandingZonePlayerDetected event and sends the landing slot position to the vehicle. Start builds
 * one LandingZoneRing per entry in Rings, and Update advances each ring on the game clock. While
 * Singleton.TimeMachine.timeScale is 0, both the trigger handling and the ring motion stop.
 */
using UnityEngine;
using static Usefull;

public class LandingZone : MonoBehaviour
{
    public class LandingZonePlayerDetected
    {
        public LandingZonePlayerDetected(GameObject landingZone, GameObject player)
        {
            LandingZone = landingZone;
            Player = player;
        }
        public GameObject LandingZone { get; private set; }
        public GameObject Player { get; private set; }
    }

    public Transform LandingSlot;
    public Transform[] Rings;

    private LandingZoneRing[] _landingZoneRings;

    private void Start()
    {
        // Ring i starts at progress 0.25 * i, so four rings are evenly spaced over one cycle.
        _landingZoneRings = new LandingZoneRing[Rings.Length];

        float progress = 0.0f;
        for (int i = 0; i < Rings.Length; ++i)
        {
            _landingZoneRings[i] = new LandingZoneRing(progress, Rings[i]);
            progress += 0.25f;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if(Singleton.TimeMachine.timeScale == 0.0f)      //Stops landing zone when time game scale is 0.
        {
            return;
        }
        else
        {
            var currentVehicle = Singleton.PlayerManger.CurrentVehicle;
            if (currentVehicle == null)
                return;

            var currentCharacter = Singleton.PlayerManger.CurrentCharacter;
            if (currentCharacter == null)
                return;

            // Comparing object roots lets a hit on any child collider of the vehicle or character
            // count as a match.
            var goColRoot = col.gameObject.GetObjectRoot();
            bool isVehicleOrCharacter = false;
            isVehicleOrCharacter = currentVehicle.gameObject == goColRoot ||
                                   currentCharacter == goColRoot;

            if (!isVehicleOrCharacter)
                return;

            // The event carries the collider's own object, not the root used for the match above.
            var playerDetected = new LandingZonePlayerDetected(gameObject, col.gameObject);
            Singleton.SiEventManager.RaiseSiEvent(playerDetected);

            Vector3 landingSlotPos = LandingSlot.position;
            // A ZORBALL is sent one unit above the slot.
            if (currentVehicle.VehicleType == VehicleBase.EVehicleType.ZORBALL)
                landingSlotPos += Vector3.up;

            currentVehicle.OnLandingZoneDetected(landingSlotPos, true);
        }
    }

    private void Update()
    {
        if (Singleton.TimeMachine.timeScale == 0.0f)      //Stops ring from moving when game time is 0.
        {
            return;
        }else
        {
            float deltaTime = Singleton.TimeMachine.deltaTimeGame;
            // The loop relies on _landingZoneRings having been built in Start with the same length
            // as Rings.
            for (int i = 0; i < Rings.Length; ++i)
            {
                _landingZoneRings[i].UpadateRing(deltaTime);
            }
        }
        
    }
    private class LandingZoneRing
    {
        private const float RING_SPEED = 0.5f;
        private const float RING_MOVEMENT_SCALE = 2.5f;

        private float _progress;
        private Transform _ring;
        private tk2dSprite _sprite;
        private Renderer _renderer;

        private Color _fadedColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        
        public LandingZoneRing(float initProgress, Transform ring)
        {
            _ring = ring;
            _progress = initProgress;
            _sprite = _ring.GetComponent<tk2dSprite>();
            _renderer = _sprite.GetComponent<Renderer>();
            UpadateRing(0.0f);
        }

        /// <summary>
        /// A ring whose renderer is not visible skips its update entirely, so its progress stays
        /// frozen until it is visible again. Progress advances by 0.5 per second of game time, so
        /// one full cycle takes two seconds. For example, at progress 0.5 the ring sits at y 0, is
        /// scaled to 0.9, and is half faded.
        /// </summary>
        public void UpadateRing(float deltaTime)
        {
            if (!_renderer.isVisible)
            {
                return;
            }

            _progress += deltaTime * RING_SPEED;
            if (_progress > 1.0f)
            {
                // The ring wraps to the top only after progress passes 1, so it can briefly sit at
                // the bottom, fully faded.
                _progress = 0.0f;
            }

            float yPos = Mathf.Lerp(RING_MOVEMENT_SCALE, -RING_MOVEMENT_SCALE, _progress);

            // X is reset to 0 and z is kept, so the ring moves only vertically.
            _ring.localPosition = new Vector3(0, yPos, _ring.localPosition.z);

            var scale = Vector3.one * (1.0f - _progress * 0.2f);
            _sprite.scale = scale;
            _sprite.color = Color.Lerp(Color.white, _fadedColor, _progress);
        }
    }
}
