/*
 * Declares content storage. DAOs are acquired per ContentKey and handed back through ReleaseDAO.
 * Content is listed, deleted, batch-deleted, cleared and flushed per CreationType, and cloud
 * metadata is used to sync level stats and promo data.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IContentStorage
{
	#region Handling a DAO
	ICreationDAO AcquireDAO(ContentKey id);
	void ReleaseDAO(ICreationDAO daoToRelease);
	#endregion

	#region Handling the Storage
	void DeleteContent(ContentKey id);
	List<ContentKey> GetContentList(CreationType type);
	void FlushStorage(CreationType type, bool flushMeta, bool async);
	#endregion

	#region User Asssets
	void SyncUserLevelStats(CloudLevelMetaData meta);
	void SyncUserLevelPromo(CloudLevelMetaData meta);
	void DeleteContentBatch(CreationType type, List<ContentKey> list);
	void ClearContentsList(CreationType type);
	#endregion
}
