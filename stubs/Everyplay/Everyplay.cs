// Stand-in for the Everyplay SDK (gameplay recording and sharing): keeps the recording state, the
// metadata and whether the sharing modal was shown.
using System.Collections.Generic;

public static class Everyplay {
    private static bool _recording;
    private static bool _paused;

    public static Dictionary<string, object> Metadata { get; private set; }
    public static int SharingModalShown { get; private set; }
    public static int TargetFPS { get; private set; }
    public static int MaxRecordingMinutes { get; private set; }
    public static bool LowMemoryDevice { get; private set; }

    public static void SetLowMemoryDevice(bool value) { LowMemoryDevice = value; }
    public static void SetTargetFPS(int fps) { TargetFPS = fps; }
    public static void SetMaxRecordingMinutesLength(int minutes) { MaxRecordingMinutes = minutes; }

    public static void StartRecording() {
        _recording = true;
        _paused = false;
    }

    public static void StopRecording() {
        _recording = false;
        _paused = false;
    }

    public static void PauseRecording() {
        if (_recording) {
            _paused = true;
        }
    }

    public static void ResumeRecording() {
        _paused = false;
    }

    public static bool IsRecording() { return _recording; }
    public static bool IsPaused() { return _paused; }

    public static void SetMetadata(Dictionary<string, object> metadata) {
        Metadata = metadata;
    }

    /// <summary>
    /// Counts the call and shows nothing, unlike Everyplay, which opens its sharing screen.
    /// </summary>
    public static void ShowSharingModal() {
        SharingModalShown++;
    }
}
