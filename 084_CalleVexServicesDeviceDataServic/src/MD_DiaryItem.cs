/*
 * Holds one diary entry as an ordered list of IProperty values, appended through Add and read or
 * replaced by position.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Data;

namespace CalleVex.Services.DeviceDataServiceImpl
{
	public class MD_DiaryItem : IMD_DiaryItem
{
	List<IProperty> _propertyList = null;
	public List<IProperty> PropertyList
	{
		get { return _propertyList; }
	}

	public MD_DiaryItem()
	{
		_propertyList = new List<IProperty>();
	}

	/// <summary>
	/// Setting replaces an existing entry, so the index must already be in range; new entries go
	/// through Add.
	/// </summary>
	public IProperty this[int index]
	{
		get
		{
			return _propertyList[index];
		}
		set
		{
			_propertyList[index] = value;
		}
	}

    public void Add(IProperty item)
    {
        _propertyList.Add(item);
    }
}
}
