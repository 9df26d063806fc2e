using UnityEngine;
using System.Collections.Generic;

#if UNITY_IOS
#endif

public class FlurryPluginInterface
{
	public 	virtual void		startSession( string apiKey ){}
	
	public	virtual void		logEvent( string eventName, bool isTimed ){}
	public	virtual void		logEventWithParameters( string eventName, Dictionary<string,string> parameters, bool isTimed ){}
	public	virtual void		endTimedEvent( string eventName ){}
	public	virtual void		endTimedEvent( string eventName, Dictionary<string,string> parameters ){}

	public 	virtual void		setSessionReportsOnCloseEnabled( bool sendSessionReportsOnClose ){}
	public	virtual void		setSessionReportsOnPauseEnabled( bool setSessionReportsOnPauseEnabled ){}

	public	virtual void		logError( string errorId, string message, string errorClass ){}
}
