// Stand-in for the UnityHTTP plug-in (the fork with Send(connectTimeout, readTimeout, retries)): a
// real HTTP transfer on a background task, polled through isDone. Addresses go through
// EngineHost.ServerUrl (setting GAME_SERVER_URL) so that a run reaches this machine only.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace HTTP {
    public class Response {
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public int status { get; internal set; }
        public byte[] Bytes { get; internal set; }

        internal void SetHeader(string name, string value) {
            _headers[name] = value;
        }

        public string GetHeader(string name) {
            return _headers.TryGetValue(name, out string v) ? v : "";
        }
    }

    public class Request {
        private readonly string _method;
        private readonly string _uri;
        private readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();
        private volatile bool _done;

        public Request(string method, string uri) {
            _method = method;
            _uri = uri;
        }

        public bool isDone { get { return _done; } }
        public Exception exception { get; private set; }
        public Response response { get; private set; }

        public void AddHeader(string name, string value) {
            _headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public void Send(int connectTimeoutMs, int readTimeoutMs, int retries) {
            string address = UnityEngine.EngineHost.Redirect(_uri);
            Task.Run(async () => {
                for (int attempt = 0; attempt <= retries; attempt++) {
                    try {
                        using (var client = new HttpClient { Timeout = TimeSpan.FromMilliseconds(connectTimeoutMs + readTimeoutMs) }) {
                            var message = new HttpRequestMessage(new HttpMethod(_method), address);
                            foreach (KeyValuePair<string, string> h in _headers) {
                                // HttpRequestMessage.Headers rejects content headers such as
                                // Content-Type, and TryAddWithoutValidation then returns false, so
                                // those headers are dropped silently. UnityHTTP writes every added
                                // header into the request.
                                message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                            HttpResponseMessage answer = await client.SendAsync(message);
                            var r = new Response { status = (int)answer.StatusCode, Bytes = await answer.Content.ReadAsByteArrayAsync() };
                            foreach (var h in answer.Headers) {
                                r.SetHeader(h.Key, string.Join(",", h.Value));
                            }
                            foreach (var h in answer.Content.Headers) {
                                r.SetHeader(h.Key, string.Join(",", h.Value));
                            }
                            response = r;
                            exception = null;
                            break;
                        }
                    } catch (Exception e) {
                        exception = e;
                    }
                }
                _done = true;
            });
        }
    }
}
