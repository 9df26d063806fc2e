/*
 * Draws an on-screen debug overlay of memory use and frame rate. Start builds 1x1 black, red and
 * green textures for the GUI styles and lays out eight meter rectangles right to left along the
 * bottom edge, sized from the screen height, which is read only there. OnGUI refreshes the figures
 * on a half-second real-time schedule from Singleton.TimeMachine, then draws a meter for each
 * available value and the FPS label. Update keeps the smoothed frame time that DrawFPS shows.
 */
using UnityEngine;
using UnityEngine.Profiling;

public class MemInfo : MonoBehaviour {
    /// <summary>
    /// Limits are compared with byte counts divided by 1024, so a meter turns red once usage
    /// reaches the limit in KB.
    /// </summary>
    const int _limitTextures = 143360; // KB => 140MB
    const int _limitSound = 8192; // KB => 8MB
    const int _limitHeap = 32768; // 32 MB
    const int _limitUsed = 266240; // KB => 260MB

    const float _refreshIntervalSec = 0.5f;
    const int _metersCount = 8;
    /// <summary>
    /// Font size is screen height over 40, e.g. 1080 / 40 = 27 px, and the other layout constants
    /// are multiples of it.
    /// </summary>
    const int _fontLinesInScreenHeight = 40;
    const int _textBoxWidthChars = 7;
    const int _textBoxHeightMargin = 4;
    const int _widthMarginChars = 2;
    const int _indicatorWidthChars = 1;

    Texture2D _guiTex;
    Texture2D _guiTexGreen;
    Texture2D _guiTexRed;

    readonly GUIStyle _guiStyle = new GUIStyle();
    readonly GUIStyle _guiStyleGreen = new GUIStyle();
    readonly GUIStyle _guiStyleRed = new GUIStyle();

    long _memSnd = 0;
    long _memTex = 0;

    int _memFree = -1;
    int _memGC = -1;
    int _memHeap = -1;
    int _memTotal = -1;

    float _timeToRefresh = 0.0f;
    int _totalMeterWidth = 0;
    int _xRes = 0;
    int _yRes = 0;

    /// <summary>
    /// Index 0 is the rightmost meter; each higher index sits one meter width further left.
    /// </summary>
    readonly MeterBox[] _meters = new MeterBox[_metersCount];

    float deltaTime = 0.0f;
    float fps = 0.0f;

    struct MeterBox {
        public Rect textBox;
        public Rect indicatorBox;
    }

    public void Start() {
        DontDestroyOnLoad(gameObject);
        _guiTex = new Texture2D(1, 1);
        _guiTexRed = new Texture2D(1, 1);
        _guiTexGreen = new Texture2D(1, 1);

        _xRes = Screen.width;
        _yRes = Screen.height;
        float margin = _yRes / _fontLinesInScreenHeight;

        _guiTex.SetPixel(0, 0, Color.black);
        _guiTex.Apply();

        _guiTexRed.SetPixel(0, 0, Color.red);
        _guiTexRed.Apply();

        _guiTexGreen.SetPixel(0, 0, Color.green);
        _guiTexGreen.Apply();

        _guiStyleRed.normal.background = _guiTexRed;
        _guiStyleGreen.normal.background = _guiTexGreen;

        _guiStyle.normal.background = _guiTex;
        _guiStyle.normal.textColor = Color.white;
        _guiStyle.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
#pragma warning disable 612 // disable obsolete warning
        _guiStyle.fontSize = _yRes / _fontLinesInScreenHeight;
        _guiStyle.alignment = TextAnchor.MiddleCenter;
#pragma warning restore 612 // re-enable obsolete warning

        float textBoxWidth = _guiStyle.fontSize * _textBoxWidthChars;
        float textBoxHeight = _guiStyle.fontSize + _textBoxHeightMargin;
        float indicatorWidth = _guiStyle.fontSize * _indicatorWidthChars;

        // With fontSize 27: 189 text + 27 indicator + 54 margin = 270 px per meter.
        _totalMeterWidth = (int) (textBoxWidth + indicatorWidth + _widthMarginChars * _guiStyle.fontSize);

        for (var i = 0; i < _metersCount; i++) {
            // On a 1920x1080 screen meter 0's text box starts at 1920 - 27 - 189 = 1704 and meter
            // 1's at 1434.
            _meters[i].textBox.xMin = _xRes - margin - textBoxWidth - _totalMeterWidth * i;
            _meters[i].textBox.yMin = _yRes - margin - textBoxHeight;
            _meters[i].textBox.xMax = _meters[i].textBox.xMin + textBoxWidth;
            _meters[i].textBox.yMax = _meters[i].textBox.yMin + textBoxHeight;

            // The colour indicator sits directly left of its text box with the same height.
            _meters[i].indicatorBox.xMin = _meters[i].textBox.xMin - indicatorWidth;
            _meters[i].indicatorBox.yMin = _meters[i].textBox.yMin;
            _meters[i].indicatorBox.xMax = _meters[i].textBox.xMin;
            _meters[i].indicatorBox.yMax = _meters[i].textBox.yMax;
        }
    }

    public void OnGUI() {
        // Between refreshes the cached values are redrawn on every OnGUI call; the next refresh is
        // scheduled half a second of real time later.
        if (Singleton.TimeMachine.totalTimeReal > _timeToRefresh) {
            _timeToRefresh = Singleton.TimeMachine.totalTimeReal + _refreshIntervalSec;

            // Textures
            _memTex = 0;
            // Sums the runtime size in bytes of every loaded Texture object, not only those in the
            // open scene.
            var textures = Resources.FindObjectsOfTypeAll(typeof(Texture)) as Texture[];
            foreach (var t in textures) {
                _memTex += Profiler.GetRuntimeMemorySizeLong(t);
            }

            // Sounds
            _memSnd = 0;
            var aclips = Resources.FindObjectsOfTypeAll(typeof(AudioClip)) as AudioClip[];
            foreach (var ac in aclips) {
                _memSnd += Profiler.GetRuntimeMemorySizeLong(ac);
            }

            // Memory ---------
            _memHeap = GetMemoryHeap();
            _memGC = GetMemoryGC();
            _memTotal = GetMemoryTotal();
            _memFree = GetMemoryFree();
        }

        var rightMeterIndex = 0;
        // A negative value marks a figure as unavailable; GetMemoryFree and GetMemoryTotal return
        // -1, so those meters are skipped and Heap takes index 0.
        if (_memFree >= 0) {
            // A limit of 0 draws the text only, with no indicator.
            DrawMeter(rightMeterIndex++, "Free:", _memFree / 1024, 0);
        }

        if (_memTotal >= 0) {
            DrawMeter(rightMeterIndex++, "Sum:", _memTotal / 1024, _limitUsed);
        }

        if (_memGC >= 0 && _memHeap >= 0) {
            DrawMeter(rightMeterIndex++, "Heap:", (_memHeap + _memGC) / 1024, _limitHeap);
        }

        DrawMeter(rightMeterIndex++, "Tex:", _memTex / 1024, _limitTextures);
        DrawMeter(rightMeterIndex, "Snd:", _memSnd / 1024, _limitSound);

        DrawFPS();
    }

    private void DrawMeter(int indexFromRight, string prefix, long memUsed, int memLimit) {
        // Text shows the prefix and usage in KB; the indicator is red at or above the limit and
        // green below it.
        GUI.Box(_meters[indexFromRight].textBox, prefix + " " + memUsed, _guiStyle);

        if (memLimit > 0) {
            GUI.Box(_meters[indexFromRight].indicatorBox,
                string.Empty, memUsed >= memLimit ? _guiStyleRed : _guiStyleGreen);
        }
    }

    void Update() {
        // Averages the new frame time with the previous smoothed value, e.g. 0.02 and 0.04 give
        // 0.03 s, about 33.3 FPS.
        deltaTime += Singleton.TimeMachine.deltaTimeReal;
        deltaTime /= 2.0f;
        fps = 1.0f / deltaTime;
    }

    void DrawFPS() {
        string text = string.Format("{0:F2} FPS", fps);
        // Below 20 FPS is red, 20 up to 40 yellow, otherwise green; GUI.color is reset to white
        // afterwards so later GUI drawing is not tinted.
        if (fps < 20) {
            GUI.color = Color.red;
        } else if (fps < 40) {
            GUI.color = Color.yellow;
        } else {
            GUI.color = Color.green;
        }

        GUI.Label(new Rect(30, 10, 100, 100), text);
        GUI.color = Color.white;
    }

    /// <summary>
    /// The int casts keep only the low 32 bits, so byte counts beyond int.MaxValue don't fit.
    /// </summary>
    static int GetMemoryHeap() {
        return (int) Profiler.usedHeapSize;
    }

    static int GetMemoryGC() {
        return (int) System.GC.GetTotalMemory(false);
    }

    /// <summary>
    /// Returning -1 makes OnGUI skip the Sum meter.
    /// </summary>
    static int GetMemoryTotal() {
        return -1;
    }

    static int GetMemoryFree() {
        return -1;
    }
}
