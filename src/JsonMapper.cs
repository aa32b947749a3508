/*
 * Wraps LitJson's mapper and registers extra number conversions: floats are written as doubles,
 * and doubles and ints are read into float and long members.
 */
using System;
using LitJson;

public class JsonMapper
{
	/// <summary>
	/// C# runs this once, before the first use of this class, so direct LitJson calls made earlier
	/// do not have these conversions.
	/// </summary>
	static JsonMapper ()
	{
		LitJson.JsonMapper.RegisterExporter<float> ((obj, writer) =>
		{
			writer.Write (Convert.ToDouble (obj));
		});
		LitJson.JsonMapper.RegisterImporter<double, float> (input =>
		{
			return Convert.ToSingle (input);
		});
		LitJson.JsonMapper.RegisterImporter<int, long> (input =>
		{
			return Convert.ToInt64 (input);
		});
	}

	public static T ToObject<T>(string json)
	{
		return LitJson.JsonMapper.ToObject<T>(json);
	}

	public static string ToJson(object obj)
	{
		return LitJson.JsonMapper.ToJson(obj);
	}
}
