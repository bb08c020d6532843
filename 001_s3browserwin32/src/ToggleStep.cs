/// <summary>
/// Step that switches an option on or off.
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
      string status = base.Status;
      if (status != null)
        return base.Status;
      if (!this.enabled)
        return string.Format(StringTable.a(112623), (object) this.fl_, (object) this.fm_);
      else
        return string.Format(StringTable.a(112152), (object) this.fl_, (object) this.fm_);
    }
  }

  protected override void AssignStatus()
  {
    this.Status = (string) null;
  }

  public ToggleStep(string name, FileItem item, bool enabled)
    : base(name, item, name, item.bye)
  {
    this.enabled = enabled;
    // The value under AsyncOperation.ay is set only when enabling; disabling sets nothing here.
    if (this.enabled)
      this.h(AsyncOperation.ay, StringTable.a(35974));
  }

  public override bool Do()
  {
    if (this.bww)
      return true;
    if (!base.Do())
      return false;
    this.aa(string.Format(StringTable.a(112181), (object) (this.enabled ? StringTable.a(112214) : StringTable.a(112172)), (object) this.fl_, (object) this.fm_));
    return true;
  }
}
