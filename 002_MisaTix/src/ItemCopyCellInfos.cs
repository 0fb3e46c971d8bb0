/*
 * Pools scroll view cell infos for the copies of one EquipmentItem, all built from one prefab, so
 * the same info objects can be kept from frame to frame. Each frame the caller calls Add once per
 * copy, then AddTo. AddTo trims the pool to that count, appends every pooled info to the target
 * list and restarts the count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MisaTix.Unity.UI;
using MisaTix.Library.Items;
using MisaTix.Library;

public class ItemCopyCellInfos
{
	private readonly EquipmentItem _item;
	private readonly Transform _prefab;
	
	private readonly List<GeneralEquipmentItemCellInfo> _itemInfos = new List<GeneralEquipmentItemCellInfo>(10);
	
	public bool hasItems { get{ return _itemInfos.Count > 0; } }
	
	private int _currentFrameInfoCount;
	private int _prevFrameInfoCount;
	
	public ItemCopyCellInfos(EquipmentItem item, Transform prefab)
	{
		_item = item;
		_prefab = prefab;
	}
	
	public void Add()
	{
		// Existing infos are reused first; e.g. with 3 pooled, only the fourth Add in a frame
		// creates a new one.
		if(_currentFrameInfoCount < _itemInfos.Count)
		{
			_currentFrameInfoCount++;
			return;
		}
		_itemInfos.Add(new GeneralEquipmentItemCellInfo(_prefab, _item));
		_currentFrameInfoCount++;
	}
	
	public void Clear()
	{
		_itemInfos.Clear();
		_currentFrameInfoCount = 0;
		_prevFrameInfoCount = 0;
	}
	
	public void AddTo(List<IScrollViewCellInfo> infoList)
	{
		// With no Add calls this frame, the pool is emptied and nothing is contributed.
		if(_currentFrameInfoCount == 0)
		{
			_itemInfos.Clear();
			_prevFrameInfoCount = 0;
			return;
		}
		if(_currentFrameInfoCount > _prevFrameInfoCount)
		{
			int added = _currentFrameInfoCount - _itemInfos.Count;
			for(int i = 0; i < added; i++)
			{
				_itemInfos.Add(new GeneralEquipmentItemCellInfo(_prefab, _item));
			}
		}
		var removes = new List<GeneralEquipmentItemCellInfo>(10);
		// Shrinking, e.g. from 5 to 3, removes 2 infos, taking unbound ones first and bound ones
		// only if too few are unbound.
		if(_currentFrameInfoCount < _prevFrameInfoCount)
		{
			int remove = _prevFrameInfoCount - _currentFrameInfoCount;
			int removeCounter = 0;
			for(int i=0; i<_itemInfos.Count; i++)
			{
				if(!_itemInfos[i].isBound)
				{
					removes.Add(_itemInfos[i]);
					removeCounter++;
					if(removeCounter == remove)
						break;
				}
			}
			if(removeCounter < remove)
			{
				for(int i=0; i<_itemInfos.Count; i++)
				{
					if(_itemInfos[i].isBound)
					{
						removes.Add(_itemInfos[i]);
						removeCounter++;
						if(removeCounter == remove)
							break;
					}
				}
			}
			
			for(int i=0; i<removes.Count; i++)
			{
				_itemInfos.Remove(removes[i]);
			}
		}
		for(int i=0; i<_itemInfos.Count; i++)
		{
			infoList.Add(_itemInfos[i]);
		}
		
		_currentFrameInfoCount = 0;
		_prevFrameInfoCount = _itemInfos.Count;
	}
}
