/*
 * Runs the same request as its base submit job, but first blocks the worker thread for the given
 * delay, which Thread.Sleep takes in milliseconds.
 */
using System.Threading;

public class DelayedSubmitJob : SubmitJob
{
    protected override void AssignStatus()
    {
        Status = string.Format(StringTable.a(111864), BucketName, ObjectKey, Items.SessionId);
    }

    private int delay = 1;

    public DelayedSubmitJob(string bucketName, string objectKey, string sessionId, int delay)
        : base(bucketName, objectKey, sessionId)
    {
        this.delay = delay;
        AssignStatus();
    }

    public override bool Execute()
    {
        Thread.Sleep(delay);
        return base.Execute();
    }
}
