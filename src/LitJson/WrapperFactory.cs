namespace LitJson
{
	// LitJson.WrapperFactory
	public delegate IJsonWrapper WrapperFactory();

}
