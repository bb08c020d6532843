/// <summary>
/// One line of the link generator's Convert step (ApplyExtendedMode.ConvertLinks): the link is
/// kept in ObjectKey and the converted text goes to ConvertedText. The request that converts a link is in
/// neither part, so the task ends in its error path and the dialog keeps the line as it was.
/// </summary>
public class LineItem : AsyncOperation
{
    public string ConvertedText;

    public LineItem(string line)
    {
        ObjectKey = line;
        AssignStatus();
    }

    protected override void AssignStatus()
    {
        Status = ObjectKey;
    }

    public override bool Do()
    {
        base.Do();
        return false;
    }
}
