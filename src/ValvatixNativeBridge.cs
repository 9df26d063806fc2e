/*
 * Persists its game object across scene loads via DontDestroyOnLoad.
 */
using UnityEngine;

public class ValvatixNativeBridge : MonoBehaviour {
    private void Start() {
        DontDestroyOnLoad(gameObject);
    }

    public void OnMemoryWarning() {
    }
}
