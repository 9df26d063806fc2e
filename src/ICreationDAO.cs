/*
 * Declares access to one creation by ContentKey: existence checks, metadata reading and writing,
 * creation and thumbnail bytes with matching write methods, a dirty flag for each of those three
 * parts, a Flush that takes a meta flag, and an OnRelease hook.
 */
using System;

/// <summary>
/// Interface for the Data Access Object
/// </summary>
public interface ICreationDAO
{
	#region creation/access
	ContentKey Key { get; }
	void Flush(bool meta);

	bool contentExists { get; }
	bool contentDataExists { get; }
	bool contentThumbnailExists { get; }
	#endregion

	#region meta
	CloudLevelMetaData metaDataRead { get; }
	CloudLevelMetaData metaDataWrite { get; set; }
	byte[] creationData { get; set; }
	byte[] thumbnailData { get; set; }
	void WriteMeta(CloudLevelMetaData metaData);
	void WriteThumbnail(byte[] data);
	void WriteData(byte[] data);
	#endregion

	#region dirty state
	bool isMetaDirty { get; }
	bool isThumbDirty { get; }
	bool isDataDirty { get; }
	#endregion

	#region release
	void OnRelease();
	#endregion

}
