namespace LitJson
{
	// LitJson.ImporterFunc
	internal delegate object ImporterFunc(object input);
	// LitJson.ImporterFunc<TJson, TValue>
	public delegate TValue ImporterFunc<TJson,TValue>(TJson input);

}
