/// <summary>
/// Switches a setting on or off for one object. The constructor records the direction, Status and
/// the success log word their text from it, and Do runs the inherited operation and logs only when
/// it succeeds.
/// </summary>
public class ToggleStep : ExtendedNode
{
  private bool enabled;

  public bool IsEnabled
  {
    get
    {
      return this.enabled;
    }
  }

  public override string Status
  {
    get
    {
      if (base.Status != null)
        return base.Status;
      // When the base has no status set, enabled and disabled steps read differently, and each
      // names the bucket and key.
      if (!this.enabled)
        return string.Format(StringTable.a(112623), (object) this.BucketName, (object) this.ObjectKey);
      else
        return string.Format(StringTable.a(112152), (object) this.BucketName, (object) this.ObjectKey);
    }
  }

  protected override void AssignStatus()
  {
    this.Status = (string) null;
  }

  public ToggleStep(string name, FileItem item, bool enabled)
    : base(name, item, name, item.Name)
  {
    this.enabled = enabled;
    // The value under AsyncOperation.ContentSha256Header is set only when enabling; disabling sets nothing here.
    if (this.enabled)
      this.AddHeaderIfAllowed(AsyncOperation.ContentSha256Header, StringTable.a(35974));
  }

  public override bool Do()
  {
    if (this.isCancelled)
      return true;
    if (!base.Do())
      return false;
    // The same flag chooses which of two words fills the first placeholder of the log text.
    this.SetStatusAndLogInfo(string.Format(StringTable.a(112181), (object) (this.enabled ? StringTable.a(112214) : StringTable.a(112172)), (object) this.BucketName, (object) this.ObjectKey));
    return true;
  }
}
