/// <summary>
/// Tags a request for one object with a name looked up from a numeric status code, runs the
/// inherited operation, and logs success only when it succeeds.
/// </summary>
public class LabelStep : ExtendedNode
{
  private string label;

  public override string Status
  {
    get
    {
      if (base.Status != null)
        return base.Status;
      return string.Format(StringTable.a(112216), (object) this.Label, (object) this.BucketName, (object) this.ObjectKey);
    }
  }

  public string Label
  {
    get
    {
      return this.label;
    }
  }

  protected override void AssignStatus()
  {
    this.Status = null;
  }

  public LabelStep(string name, FileItem item, int code)
    : base(name, item, name, item.Name)
  {
    // The name is looked up once here, so Label and the header value stay the same for the step's
    // lifetime.
    this.label = StatusCodes.GetStatusName(code);
    this.AddHeaderIfAllowed(AsyncOperation.SecurityTokenHeader, this.label);
  }

  public override bool Do()
  {
    if (this.isCancelled)
      return true;
    if (!base.Do())
      return false;
    this.SetStatusAndLogInfo(string.Format(StringTable.a(112225), (object) this.BucketName, (object) this.ObjectKey));
    return true;
  }
}
