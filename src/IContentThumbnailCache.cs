/*
 * Declares a thumbnail cache from which the thumbnail for one ContentKey can be removed.
 */
using UnityEngine;

public interface IContentThumbnailCache
{
	void RemoveThumbnail(ContentKey key);
}
