/*
 * Fades a group of tk2d text meshes and sprites together. Each object is wrapped in a
 * tk2dFadeObject that records its alpha when it is added, and fades work in relative alpha from 0
 * to 1, scaled by that recorded base. StartFadeIn and StartFadeOut either jump straight to the end
 * or set a speed and an in-progress state. Update then advances every unfinished object each
 * frame, and once all have arrived it switches to SHOW or HIDE and raises OnFadeCompleted a single
 * time.
 */
using System.Collections.Generic;
using UnityEngine;

public class tk2dMultiFader:MonoBehaviour
{
	public enum VisibilityState
	{
		SHOW,
		HIDE,
		SHOW_IN_PROGRESS,
		HIDE_IN_PROGRESS
	};

	/// <summary>
	/// Example: with a base alpha of 0.5, SetRelativeAlpha(0.4) sets the color alpha to 0.2, and
	/// GetRelativeAlpha reads that back as 0.4. When both components exist, only the text mesh is
	/// used.
	/// </summary>
	private class tk2dFadeObject{

		private tk2dTextMesh 	_textMesh = null;
		private tk2dBaseSprite  _sprite = null;
		private float _baseAlpha = 0;
		private GameObject _tk2dObjectHolder;

		public tk2dFadeObject (GameObject obj)
		{
			_tk2dObjectHolder  = obj;
			_textMesh = _tk2dObjectHolder.GetComponent<tk2dTextMesh>();
			_sprite = _tk2dObjectHolder.GetComponent<tk2dBaseSprite>();

            if (_textMesh != null)
            {
                _baseAlpha = _textMesh.color.a;
            }
            else if (_sprite != null)
            {
                _baseAlpha = _sprite.color.a;
            }
            // An object added while invisible fades in to full alpha.
            if (_baseAlpha == 0f)
            {
                _baseAlpha = 1f;
            }
		}

		public GameObject tk2dObjectHolder
		{
			get{
				return _tk2dObjectHolder;
			}
		}

		/// <summary>
		/// Reads the live color, so any alpha changed elsewhere shows up here. An object with
		/// neither component reads as 0 and ignores writes.
		/// </summary>
		public float GetRelativeAlpha()
		{
			float fReturnValue=0.0f;

            if (_textMesh != null)
            {
                fReturnValue = _textMesh.color.a / _baseAlpha;
            }
            else if (_sprite != null)
            {
                fReturnValue = _sprite.color.a / _baseAlpha;
            }

			return fReturnValue;
		}

        //set alpha to this level, relative to the inital values
		public void SetRelativeAlpha ( float fAlpha ){

            Color col;
            if (_textMesh != null)
            {
				col = _textMesh.color;
				col.a = fAlpha * _baseAlpha;
				_textMesh.color = col;
                _textMesh.Commit();
            }
            else if(_sprite != null)
            {
				col = _sprite.color;
				col.a = fAlpha * _baseAlpha;
				_sprite.color = col;
            }
		}
	}

	public tk2dTextMesh[]	textmeshes;
	public tk2dBaseSprite[]	spritess;

	/// <summary>
	/// Created in Awake, so AddObject, RemoveObject and Clear depend on Awake having run first.
	/// </summary>
	private List <tk2dFadeObject> _listOfFaders = null;

	/// <summary>
	/// Starts as SHOW, the enum's first member, so StartFadeIn does nothing until a fade out has
	/// begun.
	/// </summary>
	private VisibilityState 	_visibilityState;

	/// <summary>
	/// Relative alpha gained or lost per unit of deltaTimeReal, set to the inverse of the fading
	/// time.
	/// </summary>
	private float _fFadeSpeed = 1.0f;

    public delegate void OnFadeCompletedHandler(tk2dMultiFader thizFader, float alpha);

    public event OnFadeCompletedHandler OnFadeCompleted; 
	
	void Awake()
	{
		_listOfFaders = new List <tk2dFadeObject>();

		if (textmeshes!=null) {
			if (textmeshes.Length>0) {
				foreach( tk2dTextMesh tmp in textmeshes){
					AddObject (tmp.gameObject);
				}
			}
		}

		if (spritess!=null) {
			if (spritess.Length>0) {
				foreach( tk2dBaseSprite tmp in spritess){
					AddObject (tmp.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Objects are matched by GameObject reference, so adding the same object twice keeps the first
	/// wrapper and its base alpha.
	/// </summary>
	public void AddObject( GameObject _obj ){
		//Do we have that button in our list?
		int faderIndex = _listOfFaders.FindIndex( delegate ( tk2dFadeObject fadeObj ) {
			return fadeObj.tk2dObjectHolder == _obj;
		} );

		if ( faderIndex < 0 ) {
			tk2dFadeObject buttonObject = new tk2dFadeObject( _obj );
			_listOfFaders.Add( buttonObject );
		} else {
			//TEButton already in list
		}

	}

	public void RemoveObject( GameObject _obj ){
		//Do we have that button in our list?
		int faderIndex = _listOfFaders.FindIndex( delegate ( tk2dFadeObject fadeObj ) {
			return fadeObj.tk2dObjectHolder == _obj;
		} );

		if ( faderIndex >= 0 ) {
			_listOfFaders.RemoveAt( faderIndex );
		}
	}

	/// <summary>
	/// Drops every object from the group without changing any alpha; a removed object keeps the
	/// alpha it had.
	/// </summary>
	public void Clear()
	{
		_listOfFaders.Clear();
	}

    /// <summary>
    /// A call while already shown does nothing and raises no event. A call during a fade out
    /// reverses the fade from the current alpha.
    /// </summary>
    public void StartFadeIn(float fadingTime)
	{
		if (_visibilityState!=VisibilityState.SHOW )
        {
            // A zero or negative time, or any time below a millionth of a second, ends the fade at
            // once and raises the event before returning.
            if (fadingTime < 0.000001f) {
                //skip fading directly to endstate
                foreach (tk2dFadeObject tmp in _listOfFaders) {
						tmp.SetRelativeAlpha(1.0f);
					}

					_visibilityState = VisibilityState.SHOW;

				if(OnFadeCompleted != null)
				{
					OnFadeCompleted(this, 1.0f);
				}
			}
			else
			{
				// Example: 0.5 seconds gives a speed of 2, so with a deltaTimeReal of 0.016 each
				// frame adds 0.032, and a fade from 0 takes about 32 frames.
				_fFadeSpeed=1.0f/fadingTime;
				_visibilityState=VisibilityState.SHOW_IN_PROGRESS;	
			}
		}
	}

	public void StartFadeOut(float fadingTime)
	{
        if (_visibilityState != VisibilityState.HIDE) {
				if (fadingTime < 0.000001f) {
					foreach (tk2dFadeObject tmp in _listOfFaders) {
						tmp.SetRelativeAlpha(0.0f);
					}

					_visibilityState = VisibilityState.HIDE;
					
					if(OnFadeCompleted != null)
					{
						OnFadeCompleted(this, 0.0f);
					}

			}
			else
			{
				_fFadeSpeed=1.0f/fadingTime;
				_visibilityState=VisibilityState.HIDE_IN_PROGRESS;	
			}
		}
	}

	public void Update()
	{
		if( _visibilityState == VisibilityState.SHOW_IN_PROGRESS ){
			// The fade ends once every object is opaque, and completes once for the group.
			bool allDone = true;
			// Objects already at 1 are skipped. With an empty group allDone stays true, so the
			// fade completes on the next Update.
			foreach ( tk2dFadeObject tmp in _listOfFaders  ) {
				float fAlpha = tmp.GetRelativeAlpha();
				if (fAlpha < 1f) {
					fAlpha += Singleton.TimeMachine.deltaTimeReal * _fFadeSpeed;

					if (fAlpha >= 1f) {
						fAlpha = 1f;
                    }
					else {
						allDone = false;
					}
						
					tmp.SetRelativeAlpha(fAlpha);
				}
			}
			if (allDone) {
				_visibilityState=VisibilityState.SHOW;

				if(OnFadeCompleted != null)
				{
					OnFadeCompleted(this, 1.0f);
				}
			}
		}
		else if(_visibilityState == VisibilityState.HIDE_IN_PROGRESS ){
			// Mirrors the fade-in branch, with alpha decreasing and clamped at 0.
			bool allDone = true;
			foreach ( tk2dFadeObject tmp in _listOfFaders  ) {
				float fAlpha = tmp.GetRelativeAlpha();
				if (fAlpha > 0f) {
					fAlpha -= Singleton.TimeMachine.deltaTimeReal * _fFadeSpeed;

					if (fAlpha <= 0f ){
						fAlpha = 0f;
                    }
					else {
						allDone = false;
					}
						
					tmp.SetRelativeAlpha(fAlpha);
				}
			}
			if (allDone) {
				_visibilityState=VisibilityState.HIDE;

				if(OnFadeCompleted != null)
				{
					OnFadeCompleted(this, 0.0f);
				}
			}
		}
	}

    public float GetFadeTimeLeft()
    {
		return 0;
    }
}
