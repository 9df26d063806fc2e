/*
 * Wraps three Graph API calls through the Prime31 Facebook plugin: posting image bytes with a
 * message to the user's photos, listing the user's albums, and creating a named album. Each call
 * builds a fresh parameter dictionary and passes the caller's completion handler straight through.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class FacebookExt
{	//http://answers.unity3d.com/questions/610415/how-to-post-pass-image-on-wallfacebook-from-unity.html
    public static void postImageNoStory( byte[] image, string message, Action<string,object> completionHandler )
    {
		Dictionary<string,object> dict = new Dictionary<string,object>();
		dict.Add( "picture", image );
		// The flag is sent as the string "1", alongside the raw image bytes under "picture".
		dict.Add( "no_story", "1" );
		dict.Add( "message", message );

		Prime31.Facebook.instance.post( "me/photos", dict, completionHandler );
    }

	//https://developers.facebook.com/docs/graph-api/reference/v2.0/user/albums
	public static void getAlbums( Action<string,object> completionHandler )
    {
		// Left empty because the albums request sends no parameters.
		Dictionary<string,object> dict = new Dictionary<string,object>();

		Prime31.Facebook.instance.get( "me/albums", dict, completionHandler );
    }
	

	//https://developers.facebook.com/docs/graph-api/reference/v2.0/album
	public static void createAlbum( string albumName, Action<string,object> completionHandler )
    {
		Dictionary<string,object> dict = new Dictionary<string,object>();
		dict.Add( "name", albumName );

		Prime31.Facebook.instance.post( "me/albums", dict, completionHandler );
    }
	
}
