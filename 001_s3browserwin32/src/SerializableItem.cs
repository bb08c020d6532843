using System;

/// <summary>
/// Base of the setting values held by CacheItem2.f and ConfigRecord.Body (TextSetting,
/// SizedSetting); a holds the raw value.
/// </summary>
public class SerializableItem
{
	public String a;

	public virtual String Serialize()
	{
		return a;
	}
}
