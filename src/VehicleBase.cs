/*
 * Provides the shared base for vehicles: it stores a type and a state progress set by subclasses,
 * and reports the state through the overridable GetVehicleState, which returns OTHER here.
 * MountCharacter and UnmountCharacter attach and release the character held in _character.
 * Mounting makes the character's rigidbody kinematic and registers this vehicle with
 * Singleton.PlayerManger. The _isMounted flag makes repeated calls to either method do nothing,
 * and _character must be set before mounting.
 */
using UnityEngine;

public class VehicleBase : MonoBehaviour
{
    public enum EVehicleType
    {
        ZORBALL,
        FALCON
    }
    public enum EVehicleState
    {
        WAITING_FOR_PLAYER,
        BOARDING,
        MOVING, 
        CRASHING,
        LANDING,
        RESPAWNING,
        OTHER,
    }
    protected GameObject _character;
    private bool _isMounted;

    public EVehicleType VehicleType { get; private set; }
    public EVehicleState VehicleState { get { return GetVehicleState(); } }
    public float VehicleStateProgress { get; private set; }

    protected void SetVehicleType(EVehicleType type)
    {
        VehicleType = type;
    }

    protected void SetVehicleStateProgress(float progress)
    {
        VehicleStateProgress = progress;
    }

    protected virtual EVehicleState GetVehicleState()
    {
        return EVehicleState.OTHER;
    }

    protected virtual void MountCharacter()
    {
        if (_isMounted)
            return;

        _isMounted = true;

        _character.GetComponent<PlatformerControllerPhysics>().BoardCharacter(this);
        _character.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.None;
        _character.GetComponent<Rigidbody>().isKinematic = true;
        Singleton.PlayerManger.SetCurrentVehicle(this);
    }

    /// <summary>
    /// The vehicle is unregistered from PlayerManger even when _character is already null. With
    /// kill set, onInstantKill is sent after physics is restored but before the character reference
    /// is cleared.
    /// </summary>
    protected virtual void UnmountCharacter(bool kill = false)
    {
        if (!_isMounted)
            return;

        _isMounted = false;
        Singleton.PlayerManger.SetCurrentVehicle(null);

        if (_character == null)
            return;

        _character.GetComponent<Rigidbody>().isKinematic = false;
        _character.GetComponent<PlatformerControllerPhysics>().UnboardCharacter();
        _character.transform.rotation = Quaternion.identity;
        _character.transform.localScale = Vector3.one;
        // Velocity is cleared only after isKinematic is turned off, so the character starts at
        // rest.
        _character.GetComponent<Rigidbody>().velocity = Vector3.zero;
        if (kill)
        {
            _character.SendMessage("onInstantKill", gameObject, SendMessageOptions.DontRequireReceiver);
        }
        _character.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
        _character = null;
    }

    /// <summary>
    /// The base version ignores the call, and subclasses override it to land. LandingZone passes
    /// true for unmountAfterLand.
    /// </summary>
    public virtual void OnLandingZoneDetected(Vector3 destination, bool unmountAfterLand = false)
    {

    }

    /// <summary>
    /// Only BOARDING and MOVING count as boarded. The base GetVehicleState returns OTHER, so this
    /// is false unless a subclass overrides it.
    /// </summary>
    public bool IsVehicleBoarded()
    {
        switch (VehicleState)
        {
            case EVehicleState.BOARDING:
            case EVehicleState.MOVING:
                return true;
            default:
                return false;
        }
    }
}
