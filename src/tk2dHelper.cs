/*
 * Builds tk2d sprites and their sprite collections at runtime from a Texture2D, an image stream or
 * a file path. Streams are decoded by LoadImageFile, and a temporary GameObject carrying the
 * sprite is created. The CreateTexturedSprite overloads return that object's tk2dSprite after
 * scheduling the object for destruction, so callers read the Collection right away. Empty files
 * and empty streams give null.
 */
using System.IO;
using UnityEngine;

public class tk2dHelper {
  public tk2dHelper() { }
  public static GameObject CreateGameObjectWithTexturedSpriteFromTexture2D(Texture2D texture, int texWidth, int texHeight, bool useTk2dCamera = false) {
    tk2dSpriteCollectionSize tk2dSpriteCollectionSize;
    if (useTk2dCamera) {
      tk2dSpriteCollectionSize = tk2dSpriteCollectionSize.ForTk2dCamera();
    }
    else {
      tk2dSpriteCollectionSize = tk2dSpriteCollectionSize.Explicit(1.0f, 1.0f);
    }
    // The region covers the whole texture, and the anchor sits at half the given size using
    // integer division, so 101 by 75 gives (50, 37).
    GameObject texturedSprite = tk2dSprite.CreateFromTexture(texture, tk2dSpriteCollectionSize, new Rect(0.0F, 0.0F, texture.width, texture.height),new Vector2(texWidth/2,texHeight/2));
    texturedSprite.name = "_ScreenshootHelper_RuntimeSprite";
    return texturedSprite;
  }

  public static tk2dSpriteCollectionData CreateTexturedSpriteCollectionData (string fullPath, int texWidth, int texHeight, bool useTk2dCamera) {
	  bool exists = File.Exists (fullPath);
	  if (exists) {
		  FileStream fileStream = new FileStream (fullPath, FileMode.Open);
		  if (fileStream.Length == 0) {
			  fileStream.Close ();
			  return null;
		  }

		  tk2dSpriteCollectionData data = CreateTexturedSprite (fileStream, texWidth, texHeight, useTk2dCamera).Collection;
		  fileStream.Close ();
		  return data;
	  }
	  return null;
  }

  /// <summary>
  /// The anchor comes from the decoded image's own width and height, not from the texWidth and
  /// texHeight arguments.
  /// </summary>
  public static GameObject CreateGameObjectWithTexturedSprite(System.IO.Stream stream, int texWidth, int texHeight, bool useTk2dCamera) {
    Texture2D texture = null;

    texture = LoadImageFile(stream);
    if (texture == null) {
      return null;
    }

    return CreateGameObjectWithTexturedSpriteFromTexture2D(texture,texture.width,texture.height,useTk2dCamera);
  }

  public static Texture2D LoadImageFile (Stream stream)
  {
	  if (stream.Length == 0) {
		  return null;
	  }
	  // LoadImage replaces this 4x4 size and format with those of the decoded PNG or JPG data.
	  Texture2D texture = new Texture2D (4, 4, TextureFormat.ARGB32, false);
	  BinaryReader reader = new BinaryReader(stream);
	  // Reads stream.Length bytes starting from the current position, so the stream is expected to
	  // be positioned at its start.
	  byte[] bytes = new byte[stream.Length];
     reader.Read(bytes,0,bytes.Length);
     texture.LoadImage(bytes);
     return texture;
  }

	public static tk2dSpriteCollectionData CreateTexturedSpriteCollectionData(Stream stream, int texWidth, int texHeight, bool useTk2dCamera) {
    tk2dSprite s = CreateTexturedSprite(stream, texWidth, texHeight,useTk2dCamera);
    return s == null ? null : s.Collection;
  }

  public static tk2dSpriteCollectionData CreateTexturedSpriteCollectionData(Texture2D texture, int texWidth, int texHeight, bool useTk2dCamera) {
    return CreateTexturedSprite(texture, texWidth, texHeight, useTk2dCamera).Collection;
  }

  public static tk2dSprite CreateTexturedSprite(Stream stream, int texWidth, int texHeight, bool useTk2dCamera) {
    GameObject o = CreateGameObjectWithTexturedSprite(stream, texWidth, texHeight, useTk2dCamera);
    if (o == null) {
      return null;
    }
    tk2dSprite s = o.GetComponent<tk2dSprite>();
    // Destroying the GameObject also destroys the returned component later in the frame, after
    // which that component compares equal to null.
    GameObject.DestroyObject(o);
    return s;
  }

  public static tk2dSprite CreateTexturedSprite(Texture2D texture, int texWidth, int texHeight, bool useTk2dCamera) {
    GameObject o = CreateGameObjectWithTexturedSpriteFromTexture2D(texture, texWidth, texHeight, useTk2dCamera);
    tk2dSprite s = o.GetComponent<tk2dSprite>();
    GameObject.DestroyObject(o);
    return s;
  }
}
