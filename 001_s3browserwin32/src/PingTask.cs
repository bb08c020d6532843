/// <summary>
/// Background job that sends one bodyless request and ignores the reply body.
/// </summary>
public class PingTask : AsyncOperation
{
    public PingTask(string name)
    {
        this.fl_ = name;
        this.c(StringTable.a(26761));
        this.AssignStatus();
    }

    protected override void AssignStatus()
    {
        this.Status = string.Format(StringTable.a(103178), (object) this.fl_);
    }

    public override bool Do()
    {
        if (false == base.Do())
            return false;
        // A set bww skips the request while Do still returns true.
        if (false == this.bww)
        {
            this.z();
            System.Net.HttpWebResponse response = this.p(this.GetRequest(StringTable.a(103211)));
            try
            {
                response.Close();
            }
            finally
            {
                if (response != null)
                    response.Dispose();
            }
            // Reached only when the request completed without throwing.
            this.aa(string.Format(StringTable.a(103248), (object) this.fl_));
        }
        return true;
    }
}
