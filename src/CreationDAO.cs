/*
 * Keeps one creation's meta, data and thumbnail in memory and maps each to a fixed file name
 * inside one folder. Reads are lazy: a part is loaded from its file on first access and cached.
 * Writes only replace the cached value and set that part's dirty flag. Flush later puts the dirty
 * parts on disk, and OnRelease is a Flush that includes the meta.
 */
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// One creation in the content storage: its meta, its data and its thumbnail, each a file of the
/// creation's folder. Changes stay in memory until flushed.
/// </summary>
public class CreationDAO : ICreationDAO
{
	/// <summary>
	/// One serializer, shared by every instance, both reads and writes meta.xml.
	/// </summary>
	private static readonly XmlSerializer _metaSerializer = new XmlSerializer(typeof(CloudLevelMetaData));

	private readonly string _folder;
	private CloudLevelMetaData _meta;
	private byte[] _data;
	private byte[] _thumbnail;

	public CreationDAO(ContentKey key, string folder)
	{
		Key = key;
		_folder = folder;
	}

	private string MetaPath { get { return Path.Combine(_folder, "meta.xml"); } }
	private string DataPath { get { return Path.Combine(_folder, "data.bin"); } }
	private string ThumbnailPath { get { return Path.Combine(_folder, "thumbnail.png"); } }

	public ContentKey Key { get; private set; }
	public bool contentExists { get { return File.Exists(MetaPath); } }
	public bool contentDataExists { get { return File.Exists(DataPath); } }
	public bool contentThumbnailExists { get { return File.Exists(ThumbnailPath); } }
	public bool isMetaDirty { get; private set; }
	public bool isThumbDirty { get; private set; }
	public bool isDataDirty { get; private set; }

	/// <summary>The saved meta, or an empty one (no name, guest owner) for a new creation.</summary>
	public CloudLevelMetaData metaDataRead
	{
		get
		{
			// The meta is read at most once per instance, so a later change to meta.xml on disk is
			// not seen here.
			if (_meta == null)
			{
				if (contentExists)
				{
					using (FileStream stream = File.OpenRead(MetaPath))
					{
						_meta = (CloudLevelMetaData)_metaSerializer.Deserialize(stream);
					}
				}
				else
				{
					_meta = new CloudLevelMetaData();
				}
			}
			return _meta;
		}
	}

	public CloudLevelMetaData metaDataWrite
	{
		// Reading returns the cached object itself, so edits made to it do not set isMetaDirty;
		// only assigning the property or calling WriteMeta marks the meta for saving.
		get { return metaDataRead; }
		set { WriteMeta(value); }
	}

	public byte[] creationData
	{
		// When data.bin is missing the getter yields null and caches nothing, so the next call
		// checks the file again.
		get { return _data ?? (_data = contentDataExists ? File.ReadAllBytes(DataPath) : null); }
		set { WriteData(value); }
	}

	public byte[] thumbnailData
	{
		get { return _thumbnail ?? (_thumbnail = contentThumbnailExists ? File.ReadAllBytes(ThumbnailPath) : null); }
		set { WriteThumbnail(value); }
	}

	public void WriteMeta(CloudLevelMetaData metaData)
	{
		_meta = metaData;
		isMetaDirty = true;
	}

	public void WriteThumbnail(byte[] data)
	{
		_thumbnail = data;
		isThumbDirty = true;
	}

	public void WriteData(byte[] data)
	{
		_data = data;
		isDataDirty = true;
	}

	/// <summary>Writes the changed parts; the meta only when asked.</summary>
	public void Flush(bool meta)
	{
		// Returns before touching the disk when nothing would be written. A dirty meta counts only
		// when meta is true: Flush(false) with only isMetaDirty set writes nothing, and the meta
		// stays dirty.
		if (!(meta && isMetaDirty) && !isDataDirty && !isThumbDirty)
		{
			return;
		}
		// Needed for a creation whose folder does not exist yet; on an existing folder this does
		// nothing.
		Directory.CreateDirectory(_folder);
		if (meta && isMetaDirty)
		{
			using (FileStream stream = File.Create(MetaPath))
			{
				_metaSerializer.Serialize(stream, _meta);
			}
			isMetaDirty = false;
		}
		if (isDataDirty)
		{
			File.WriteAllBytes(DataPath, _data);
			isDataDirty = false;
		}
		if (isThumbDirty)
		{
			File.WriteAllBytes(ThumbnailPath, _thumbnail);
			isThumbDirty = false;
		}
	}

	public void OnRelease()
	{
		Flush(true);
	}
}
