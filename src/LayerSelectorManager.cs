/*
 * Caches one LayerSelector for each pair of layer mask and index, creating it on first request,
 * and forwards each beginning touch to every selector it holds.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One layer selector per layer mask and index.
/// </summary>
public class LayerSelectorManager
{
	private readonly Dictionary<KeyValuePair<int, int>, LayerSelector> _selectors = new Dictionary<KeyValuePair<int, int>, LayerSelector>();

	public LayerSelector GetSelector(int layerMask, int index)
	{
		// Equal masks with different indexes get separate selectors, each casting its own rays for
		// the same touch.
		var key = new KeyValuePair<int, int>(layerMask, index);
		LayerSelector selector;
		if (!_selectors.TryGetValue(key, out selector))
		{
			selector = new LayerSelector(layerMask);
			_selectors[key] = selector;
		}
		return selector;
	}

	public void OnTouchBegan(Touch touch)
	{
		// Iterates over a copy, so that a handler calling GetSelector during the touch cannot
		// break the enumeration of the dictionary.
		foreach (LayerSelector selector in new List<LayerSelector>(_selectors.Values))
		{
			selector.OnTouchBegan(touch);
		}
	}
}
