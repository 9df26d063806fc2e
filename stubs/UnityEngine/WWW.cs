// Stand-in for the Unity engine's WWW download and asset-bundle cache: real transfers (through
// EngineHost.ServerUrl) into a cache folder beside the persistent data. A bundle is a zip archive
// of asset files.
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
    public class AssetBundle : Object {
        private readonly byte[] _data;

        internal AssetBundle(byte[] data) {
            _data = data;
        }

        /// <summary>The asset file of that name (without extension), or null.</summary>
        public Object LoadAsset(string assetName) {
            using (var zip = new ZipArchive(new MemoryStream(_data))) {
                foreach (ZipArchiveEntry entry in zip.Entries) {
                    if (Path.GetFileNameWithoutExtension(entry.Name) == assetName) {
                        var content = new MemoryStream();
                        using (Stream s = entry.Open()) {
                            s.CopyTo(content);
                        }
                        return Resources.FromBytes(assetName, Path.GetExtension(entry.Name), content.ToArray());
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing in this stub; Unity frees the bundle's data here and, when the argument is
        /// true, also destroys the objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) {
        }
    }

    public static class Caching {
        public static bool ready { get { return true; } }

        internal static string Folder { get { return Path.Combine(Application.persistentDataPath, "Cache"); } }

        internal static string PathOf(string url, int version) {
            string hash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url)));
            return Path.Combine(Folder, hash + "_" + version);
        }

        public static bool IsVersionCached(string url, int version) {
            return File.Exists(PathOf(url, version));
        }

        public static bool MarkAsUsed(string url, int version) {
            if (!IsVersionCached(url, version)) {
                return false;
            }
            File.SetLastWriteTimeUtc(PathOf(url, version), DateTime.UtcNow);
            return true;
        }

        public static bool ClearCache() {
            if (Directory.Exists(Folder)) {
                Directory.Delete(Folder, true);
            }
            return true;
        }
    }

    public class WWW : IDisposable {
        private volatile bool _done;
        private byte[] _data;

        public bool isDone { get { return _done; } }
        public float progress { get; private set; }
        public string error { get; private set; }
        public AssetBundle assetBundle { get { return _data != null ? new AssetBundle(_data) : null; } }

        /// <summary>Takes the bundle from the cache, or downloads it and keeps it there.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) {
            var www = new WWW();
            string cached = Caching.PathOf(url, version);
            if (File.Exists(cached)) {
                www._data = File.ReadAllBytes(cached);
                www.progress = 1f;
                www._done = true;
                return www;
            }
            string address = EngineHost.Redirect(url);
            Task.Run(async () => {
                try {
                    using (var client = new HttpClient())
                    using (HttpResponseMessage answer = await client.GetAsync(address, HttpCompletionOption.ResponseHeadersRead)) {
                        answer.EnsureSuccessStatusCode();
                        long total = answer.Content.Headers.ContentLength ?? 0;
                        var buffer = new MemoryStream();
                        using (Stream body = await answer.Content.ReadAsStreamAsync()) {
                            var chunk = new byte[16384];
                            int read;
                            while ((read = await body.ReadAsync(chunk, 0, chunk.Length)) > 0) {
                                buffer.Write(chunk, 0, read);
                                www.progress = total > 0 ? (float)buffer.Length / total : 0f;
                            }
                        }
                        Directory.CreateDirectory(Caching.Folder);
                        File.WriteAllBytes(cached, buffer.ToArray());
                        www._data = buffer.ToArray();
                        www.progress = 1f;
                    }
                } catch (Exception e) {
                    www.error = e.Message;
                }
                www._done = true;
            });
            return www;
        }

        /// <summary>
        /// Does nothing in this stub, so a download still running goes on; Unity's Dispose aborts
        /// it.
        /// </summary>
        public void Dispose() {
        }
    }
}
