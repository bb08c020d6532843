using System;

/// <summary>
/// Base of the setting values held by CacheItem2.f and ConfigRecord.Body (TextSetting,
/// SizedSetting), holding the raw value.
/// </summary>
public class SerializableItem
{
	public String Value;

	public virtual String Serialize()
	{
		return Value;
	}
}
