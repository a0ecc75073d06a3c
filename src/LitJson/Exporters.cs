namespace LitJson
{
	// LitJson.ExporterFunc
	internal delegate void ExporterFunc(object obj, JsonWriter writer);
	// LitJson.ExporterFunc<T>
	public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

}
