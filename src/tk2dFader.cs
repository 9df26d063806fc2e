/*
 * Fades the alpha of one tk2d sprite or text mesh found on tk2dScriptHolder, frame by frame,
 * inside the Fader coroutine. StartFadeIn and StartFadeOut set the direction and restart Fader
 * from the current alpha. Fader then steps the alpha, snaps it to exactly 1 or 0 at the end,
 * raises OnFadeCompleted and sets Completed. StopFade jumps to the end value without raising the
 * event, and Reset restores the alpha captured at Start or by the latest SetAlpha.
 */
using System;
using System.Collections;
using UnityEngine;

public class tk2dFader : MonoBehaviour {
    public delegate void OnFadeCompletedHandler(float alpha);
    public event OnFadeCompletedHandler OnFadeCompleted;
    private MonoBehaviour _tk2dScript = null;
    public GameObject tk2dScriptHolder;
    /// <summary>
    /// Percent of full alpha added per frame, and it must be positive for Fader to finish. For
    /// example, 5 gives 0.05 per frame, which is about 20 frames for a full fade.
    /// </summary>
    public float alphaStep;
    private float _startAlpha;
    private float m_currentAlpha;
    private float step;
    public bool isFading;
    /// <summary>
    /// Fade direction: 1 fades in and -1 fades out; StopFade uses it to choose the end alpha.
    /// </summary>
    private float fadeInOut = 1;

    #region public methods
    public void SetAlpha(float alpha) {
        m_currentAlpha = alpha;
        _startAlpha = alpha;
        Color c = GetColor();
        c.a = m_currentAlpha;
        SetColor (c);
    }
    #endregion
    #region unity callbacks
	private void Awake () {		
	
	}
	
	private void Start () {
	    m_currentAlpha = GetColor ().a;
        _startAlpha = m_currentAlpha;
	}
	#endregion

    #region protected methods
    public bool Completed { get; set; }

    public void StartFadeIn() {
        if (isFading) {
            // Stopping by name only affects coroutines that were started by name, so this call and
            // StartCoroutine("Fader") must keep the same form.
            StopCoroutine("Fader");
        }

        isFading = true;
        fadeInOut = 1;
        StartCoroutine("Fader");        
    }

    public void StartFadeOut() {
        if (isFading) {
            StopCoroutine("Fader");
        }

        isFading = true;
        fadeInOut = -1;
        StartCoroutine("Fader");
    }

    public void StopFade() {
        StopCoroutine("Fader");
        m_currentAlpha = fadeInOut > 0 ? 1.0f : 0.0f;
        isFading = false;

        Color clr = GetColor();
        clr.a = m_currentAlpha;
        SetColor(clr);
    }

    IEnumerator Fader() {
        step = fadeInOut * alphaStep / 100;
        // Example: fading out from 1 with alphaStep 25 applies 1, 0.75, 0.5, 0.25 and 0 on
        // successive frames; the alpha then becomes -0.25 and the loop ends.
        while (fadeInOut<0?m_currentAlpha>=0: m_currentAlpha <= 1) {
            
            Color clr = GetColor ();
			clr.a = m_currentAlpha;
			SetColor (clr);
            m_currentAlpha = fadeInOut < 0 ? m_currentAlpha < 0 ? 0 : m_currentAlpha : m_currentAlpha > 1 ? 1 : m_currentAlpha;
			m_currentAlpha += step;
            yield return null;
        }

        Color clr2 = GetColor ();            
        m_currentAlpha = fadeInOut < 0 ? 0.0f : 1.0f;            
        clr2.a = m_currentAlpha;
        SetColor (clr2);
        isFading = false;       

        if (OnFadeCompleted != null)
        {
            OnFadeCompleted(m_currentAlpha);
        }
		Completed=true;
        yield return null;
    }

    public void Reset() {
        StopCoroutine("Fader");
        m_currentAlpha = _startAlpha;
        Color c = GetColor();
        c.a = m_currentAlpha;
        SetColor (c);        
        isFading = false;
        Completed = false;
    }

    /// <summary>
    /// Returns false when there is no holder. Otherwise it caches the holder's tk2dSprite, or its
    /// tk2dTextMesh if the holder has no sprite, and reuses that component afterwards.
    /// </summary>
    private bool ValidateScript() {
		
		if (tk2dScriptHolder == null) {			
			return false;
		}
		
		if (_tk2dScript != null) {			
			return true;
		}

		_tk2dScript = tk2dScriptHolder.GetComponent<tk2dSprite>();
		
		if (_tk2dScript != null) {
			return true;
		}
		
		_tk2dScript = tk2dScriptHolder.GetComponent<tk2dTextMesh>();
		
		if( _tk2dScript != null) {
			return true;
		}
		
		return false;
	}
	
	private void SetColor(Color color) {
		if(ValidateScript()) {
			Type objectType = _tk2dScript.GetType();
			
			// The match is on the exact runtime type, so a component whose type is a subclass of
			// either one is left unchanged.
			if(objectType == typeof(tk2dSprite)) {
				(_tk2dScript as tk2dSprite).color = color;
			}
			
			if(objectType == typeof(tk2dTextMesh)) {
				(_tk2dScript as tk2dTextMesh).color = color;
				(_tk2dScript as tk2dTextMesh).Commit();
			}			
		}
	}
	
	private Color GetColor() {
		if (ValidateScript()) {
			Type objectType = _tk2dScript.GetType ();
			
			if (objectType == typeof(tk2dSprite)) {
				return (_tk2dScript as tk2dSprite).color;
			}
			
			if (objectType == typeof(tk2dTextMesh)) {
				return (_tk2dScript as tk2dTextMesh).color;
			}			
		}		
		
		// Without a usable component the alpha reads as 1, so Start records 1 as the start alpha.
		return Color.black;
	}
	#endregion
}
