// Stand-in for the Unity engine's textures: a pixel buffer, filled from PNG or JPEG bytes by
// LoadImage (decoded with StbImageSharp).
using StbImageSharp;

namespace UnityEngine {
    public class Texture : Object {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat {
        ARGB32 = 5,
        RGB24 = 3,
        RGBA32 = 4
    }

    public class Texture2D : Texture {
        private Color[] _pixels;

        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) {
            this.width = width;
            this.height = height;
            this.format = format;
            _pixels = new Color[width * height];
        }

        /// <summary>
        /// Unity clamps or repeats an x or y outside the texture by wrap mode; this stub does not
        /// check them.
        /// </summary>
        public void SetPixel(int x, int y, Color c) {
            _pixels[y * width + x] = c;
        }

        /// <summary>
        /// This stub does nothing here, while Unity's Apply uploads the set pixels to the graphics
        /// card.
        /// </summary>
        public void Apply() {
        }

        /// <summary>Replaces size and pixels with the decoded image; false when the bytes are no image.</summary>
        public bool LoadImage(byte[] data) {
            ImageResult image;
            try {
                image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            } catch (System.Exception) {
                return false;
            }
            width = image.Width;
            height = image.Height;
            _pixels = new Color[width * height];
            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++) {
                    int i = ((height - 1 - y) * width + x) * 4;
                    _pixels[y * width + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
                }
            }
            return true;
        }
    }
}
