/// <summary>
/// Told when the web view window closes, with the first line it left in its result file.
/// </summary>
public interface IWebViewClose
{
    void HandleWebClose(string strResult);
}
