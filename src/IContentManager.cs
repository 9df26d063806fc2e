using UnityEngine;

/// <summary>
/// `IContentManager` represents access to all `Creation`/`Level` assets.
/// 
/// Commonly used to launch Levels.  But really should be used to launch any
/// Content.
/// </summary>
public interface IContentManager
{
	/// <summary>
	/// Viewer and Thumbnails are concrete classes, so only Storage, Browser and Launcher can take
	/// another implementation.
	/// </summary>
	ContentViewer		Viewer { get; }
	IContentStorage		Storage { get; }
	IContentBrowser		Browser { get; }
	ContentThumbnails	Thumbnails { get; }
    IContentLauncher    Launcher { get; }
}
