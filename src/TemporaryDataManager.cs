using System.Collections.Generic;

public partial class DataManager
{
	/// <summary>
	/// Data that lives only while the game runs and is never saved: the items and terrain held in
	/// the creation being edited.
	/// </summary>
	public class TemporaryDataManager
	{
		public class QuantityDataEntry
		{
			public string UID;
			public int Quantity;
		}

		public class TemporaryDataViewer
		{
			private readonly TemporaryDataManager _data;

			public TemporaryDataViewer(TemporaryDataManager data)
			{
				_data = data;
			}

			public List<QuantityDataEntry> GetAllTerrainInCreationContainer()
			{
				return _data._terrainInCreation;
			}

			public List<QuantityDataEntry> GetAllItemsInCreationContainer()
			{
				return _data._itemsInCreation;
			}
		}

		private readonly List<QuantityDataEntry> _terrainInCreation = new List<QuantityDataEntry>();
		private readonly List<QuantityDataEntry> _itemsInCreation = new List<QuantityDataEntry>();

		public TemporaryDataViewer Viewer { get; private set; }

		public TemporaryDataManager()
		{
			Viewer = new TemporaryDataViewer(this);
		}
	}
}
