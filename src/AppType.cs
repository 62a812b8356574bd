/// <summary>
/// Build variant selector with two store and platform combinations, numbered 0 and 1.
/// </summary>
public enum AppType
{
	GooglePlay_iOsFree = 0,
	Amazon_iOsFull = 1
}
