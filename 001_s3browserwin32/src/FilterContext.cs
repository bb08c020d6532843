/// <summary>
/// State shared by one batch of queued tasks: the count of tasks still to finish (a), the lock
/// that guards it (b), and the value handed to AppController.FilesChosen when the last one ends (c).
/// </summary>
public class FilterContext
{
    public long a;
    public readonly object b = new object();
    public object c;
}
