/// <summary>
/// Maps a value linearly so fInMin goes to fOutMin and fInMax to fOutMax, storing slope and offset;
/// the default constructor gives the identity.
/// </summary>
public class LinearFunction2D {
    private float _fA;
    private float _fB;

    public LinearFunction2D() {
        Redefine(0.0f, 1.0f, 0.0f, 1.0f);
    }

    public LinearFunction2D(float fInMin, float fInMax, float fOutMin, float fOutMax) {
        Redefine(fInMin, fInMax, fOutMin, fOutMax);
    }

    public void Redefine(float fInMin, float fInMax, float fOutMin, float fOutMax) {
        // Example: Redefine(0, 10, 100, 200) gives slope (100-200)/(0-10) = 10 and offset 100, so
        // GetValueAt(5) returns 150.
        _fA = (fOutMin - fOutMax) / (fInMin - fInMax);
        _fB = fOutMin - fInMin * _fA;
    }

    public float GetValueAt(float fVariable) {
        return _fA * fVariable + _fB;
    }
}
