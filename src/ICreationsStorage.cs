/*
 * Declares storage for creations of one CreationType, which TypeOfCreation reports, together with
 * the delegate types used by its change events. DAOs are acquired per key and returned through
 * ReleaseDAO. Content can be checked, listed, deleted one at a time or in batches, cleared,
 * purged, and flushed per type or per key, and thumbnails come back as tk2dSpriteCollectionData.
 */
using System.Collections.Generic;

using UnityEngine;

public delegate void OnContentListChangedDelegate(CreationType key, List<ContentKey> listOfAvailableCreations);
public delegate void OnContentChangedDelegate(ContentKey contentKey);
public delegate void OnContentPreparedDelegate(ContentKey contentKey, bool bPrepared);
public delegate void OnCreationChangedDelegate(ContentKey creationId);

public interface ICreationsStorage
{
	#region Events
	/// <summary>
	/// The list event passes the CreationType together with the current key list; the other three
	/// events pass only the affected key.
	/// </summary>
	event OnContentListChangedDelegate 	OnContentListChanged;
	event OnContentChangedDelegate 		OnContentThumbnailChanged;
	event OnCreationChangedDelegate		OnCreationChanged;
	event OnCreationChangedDelegate		OnCreationMetaChanged;
	#endregion

	#region Properties
	CreationType TypeOfCreation { get; }
	#endregion

	#region Handling a DAO
	ICreationDAO AcquireDAO(ContentKey key);
	void ReleaseDAO(ICreationDAO dao);
	#endregion

	#region Handling the Storage
	void DeleteContent(ContentKey key);
	void DeleteContentBatch(CreationType type, List<ContentKey> key);
	tk2dSpriteCollectionData GetThumbnail(ContentKey key);
	bool IsContentAvailable(ContentKey key);
	bool IsThumbnailAvailable(ContentKey key);
	List<ContentKey> GetContentList(CreationType type);
	void ClearContentsList(CreationType key);
	void PurgeStorage(CreationType storeKey);
	void FlushStorage(CreationType storeKey, bool flushMeta, bool async);

	/// <summary>
	/// Flush the content wordt stores on disk
	/// </summary>
	/// <param name="key">Key.</param>
	void FlushContent(ContentKey key);
	#endregion

	#region File deletion as olde versions of Createrria did not have levels as folders in place
	/// <summary>
	/// A flag that is queried and cleared through separate calls, so reading it does not reset it.
	/// </summary>
	bool HasCorruptedFilesDeletedFlag();
	void ClearCorruptedFilesDeletedFlag();
	#endregion

}
