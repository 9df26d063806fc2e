using UnityEngine;

/// <summary>
/// All classes which should recieve the OnTriggerEnter, OnTriggerExit and 
/// OnTriggerStay events, should implement this interface.
/// </summary>
public interface ITriggerForwardReceiver
{
	void OnTriggerEnter(Collider collider);

	/// <summary>
	/// Unlike Enter and Stay, OnTriggerExit takes no Collider, so a receiver cannot tell which
	/// collider left.
	/// </summary>
	void OnTriggerExit();

	void OnTriggerStay(Collider collider);
}
