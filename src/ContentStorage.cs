using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The creations kept on the device: one folder per creation under Creations/&lt;type&gt;/ in the
/// persistent-data folder, reached through the creation DAOs it hands out.
/// </summary>
public class ContentStorage : IContentStorage
{
	private readonly List<ICreationDAO> _acquired = new List<ICreationDAO>();

	private static string TypeFolder(CreationType type)
	{
		return Path.Combine(Application.persistentDataPath, "Creations", type.ToString());
	}

	private static string Folder(ContentKey id)
	{
		return Path.Combine(TypeFolder(id.Type), id.Id);
	}

	public ICreationDAO AcquireDAO(ContentKey id)
	{
		var dao = new CreationDAO(id, Folder(id));
		_acquired.Add(dao);
		return dao;
	}

	/// <summary>Writes what the DAO changed and lets it go.</summary>
	public void ReleaseDAO(ICreationDAO daoToRelease)
	{
		daoToRelease.OnRelease();
		_acquired.Remove(daoToRelease);
	}

	public void DeleteContent(ContentKey id)
	{
		if (Directory.Exists(Folder(id)))
		{
			Directory.Delete(Folder(id), true);
		}
	}

	public List<ContentKey> GetContentList(CreationType type)
	{
		var list = new List<ContentKey>();
		if (Directory.Exists(TypeFolder(type)))
		{
			foreach (string folder in Directory.GetDirectories(TypeFolder(type)))
			{
				list.Add(new ContentKey(type, Path.GetFileName(folder)));
			}
		}
		return list;
	}

	/// <summary>Writes the changes of every acquired DAO of the type (always at once).</summary>
	public void FlushStorage(CreationType type, bool flushMeta, bool async)
	{
		foreach (ICreationDAO dao in _acquired)
		{
			if (dao.Key.Type == type)
			{
				dao.Flush(flushMeta);
			}
		}
	}

	/// <summary>The server's play statistics of the user's levels are not kept on the device in
	/// this version.</summary>
	public void SyncUserLevelStats(CloudLevelMetaData meta)
	{
	}

	/// <summary>The server's promotions of the user's levels are not kept on the device in this
	/// version.</summary>
	public void SyncUserLevelPromo(CloudLevelMetaData meta)
	{
	}

	public void DeleteContentBatch(CreationType type, List<ContentKey> list)
	{
		foreach (ContentKey key in list)
		{
			DeleteContent(key);
		}
	}

	public void ClearContentsList(CreationType type)
	{
		DeleteContentBatch(type, GetContentList(type));
	}
}
