using System;
using System.Threading;

/// <summary>
/// Queue step that gathers the items from a() into the request, runs the base step, and can block
/// until the asynchronous operation reports completion.
/// </summary>
public class SequenceStep : ExtendedNode
{
  private bool completed;

  public override string Status
  {
    get
    {
      if (base.Status != null)
        return base.Status;
      return string.Format(StringTable.a(112442), (object) this.JobId, (object) this.Spec.Name, (object) this.BucketName, (object) this.ObjectKey);
    }
  }

  protected override void AssignStatus()
  {
    this.Status = (string) null;
  }

  public SequenceStep(string name, FileItem item, string path, string target)
    : base(name, item, path, target)
  {
  }

  /// <summary>
  /// Returns true at once when isCancelled is set, so the step does no work and reports success.
  /// </summary>
  public override bool Do()
  {
    if (this.isCancelled)
      return true;
    BucketItem[] items = this.UpdateAverageSpeed();
    foreach (BucketItem item in items)
      this.AddHeader(item);
    this.Completed2 += new AsyncOperation.OperationHandler(this.OnOperationCompleted);
    if (!base.Do())
      return false;
    if (this.Split)
    {
      // The handler is attached before base.Do() runs; the loop then polls every 100 ms and
      // has no timeout, so it waits until OnOperationCompleted runs.
      while (!this.completed)
        Thread.Sleep(100);
      return true;
    }
    this.SetStatusAndLogInfo(string.Format(StringTable.a(112449), (object) this.JobId, (object) this.Spec.Name, (object) this.BucketName, (object) this.ObjectKey));
    return true;
  }

  private void OnOperationCompleted(AsyncOperation operation)
  {
    this.completed = true;
  }
}
