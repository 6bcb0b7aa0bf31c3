/*
 * A parameterless change callback and three request states: Waiting, Reading and Done.
 */
namespace HTTP
{
    
    public delegate void ContentsChangedDelegate();
    public enum RequestState
    {
		Waiting,
		Reading,
		Done
    }
}
