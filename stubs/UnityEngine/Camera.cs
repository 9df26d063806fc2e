// Stand-in for the Unity engine's cameras and renderers: orthographic projection math, culling by
// layer, and a renderer counted visible when its bounds are inside the view of a camera that draws
// its layer.
using System.Collections.Generic;

namespace UnityEngine {
    public class Camera : Behaviour {
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>The first enabled camera of an active object.</summary>
        public static Camera main {
            // No tag is checked here; Unity's Camera.main returns the first enabled camera tagged
            // MainCamera.
            get {
                Camera[] all = allCameras;
                return all.Length > 0 ? all[0] : null;
            }
        }

        public static Camera[] allCameras {
            get {
                var cameras = new List<Camera>();
                foreach (Object o in EngineHost.LiveObjects(typeof(Camera))) {
                    var c = (Camera)o;
                    if (c.enabled && c.gameObject.activeInHierarchy) {
                        cameras.Add(c);
                    }
                }
                return cameras.ToArray();
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 d = position - transform.position;
            return new Vector3((d.x / (orthographicSize * aspect) + 1f) * 0.5f * Screen.width,
                (d.y / orthographicSize + 1f) * 0.5f * Screen.height, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) {
            return transform.position + new Vector3((position.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
                (position.y / Screen.height * 2f - 1f) * orthographicSize, position.z);
        }

        /// <summary>
        /// The ray always points along +z, whatever the camera's rotation; Unity's ray follows the
        /// camera's orientation and projection.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) {
            return new Ray(ScreenToWorldPoint(position), new Vector3(0f, 0f, 1f));
        }

        internal bool Sees(Bounds b) {
            Vector3 c = transform.position;
            float halfHeight = orthographicSize, halfWidth = orthographicSize * aspect;
            return b.max.x >= c.x - halfWidth && b.min.x <= c.x + halfWidth && b.max.y >= c.y - halfHeight && b.min.y <= c.y + halfHeight;
        }
    }

    public class Renderer : Component {
        public bool enabled { get; set; } = true;

        public virtual Bounds bounds {
            get {
                TextMesh textMesh = GetComponent<TextMesh>();
                if (textMesh != null) {
                    Vector3 scale = transform.lossyScale;
                    return new Bounds(transform.position, new Vector3(textMesh.text.Length * textMesh.characterSize * scale.x, textMesh.characterSize * scale.y, 0f));
                }
                return new Bounds(transform.position, transform.lossyScale);
            }
        }

        public bool isVisible {
            get {
                if (!enabled || !gameObject.activeInHierarchy) {
                    return false;
                }
                foreach (Camera camera in Camera.allCameras) {
                    if ((camera.cullingMask & (1 << gameObject.layer)) != 0 && camera.Sees(bounds)) {
                        return true;
                    }
                }
                return false;
            }
        }
    }

    public class MeshRenderer : Renderer {
    }

    public static class LayerMask {
        private static readonly List<string> _names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        /// <summary>The project's layers: a name the game uses gets the next free user layer.</summary>
        public static int NameToLayer(string layerName) {
            // Unity returns -1 for a name not defined in the project. Here the first such name
            // gets 8, the next 9, and so on.
            int index = _names.IndexOf(layerName);
            if (index < 0) {
                _names.Add(layerName);
                index = _names.Count - 1;
            }
            return index;
        }
    }
}
