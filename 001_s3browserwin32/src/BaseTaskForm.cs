using System.Windows.Forms;
/// <summary>
/// Base for forms that run background work: one worker drives the status bar and toggles controls
/// while tasks run.
/// </summary>
public class BaseTaskForm : LayoutForm
{
    private WorkerPool taskProcessor;

    /// <summary>
    /// Returns the initialized instance of the task processor.
    /// </summary>
    protected WorkerPool TaskProcessor
    {
        get
        {
            if (this.taskProcessor != null)
            {
                return this.taskProcessor;
            }
            // The pool is created on first access with a single worker, so tasks run one at a time
            // in order.
            this.taskProcessor = new WorkerPool(1);
            this.taskProcessor.ItemStarted += new WorkerPool.TaskCallback(this.TaskProcessor_OnItemStarted);
            this.taskProcessor.Idle += new WorkerPool.IdleCallback(this.TaskProcessor_OnEmpty);
            // The closing handler is hooked only here, so it runs only if the pool was created and
            // never sees a null pool.
            this.FormClosing += new FormClosingEventHandler(this.BaseTaskForm_FormClosing);
            return this.taskProcessor;
        }
    }

    /// <summary>
    /// This function is called when TaskProcessor starts
    /// an operation.
    /// </summary>
    /// <param name="operation"></param>
    private void TaskProcessor_OnItemStarted(AsyncOperation operation)
    {
        int num;
        if (this.InvokeRequired)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        if (num == 0)
        {
            // Pool callbacks may arrive on a worker thread; the call is re-posted to the UI thread
            // before any control is touched.
            WorkerPool.TaskCallback callback = new WorkerPool.TaskCallback(this.TaskProcessor_OnItemStarted);
            object[] args = new object[1];
            args[0] = operation;
            this.BeginInvoke(callback, args);
            return;
        }
        // Subscribes per operation, so every started operation reports its later status changes to
        // the status bar.
        operation.Completed += new AsyncOperation.OperationHandler(this.Operation_OnStatusChanged);
        this.UpdateStatusBar(operation.Status);
        // True marks a task as started; TaskProcessor_OnEmpty passes false once the pool has no
        // more work.
        this.EnableGuiControlsAndShowAnimation(true);
    }

    /// <summary>
    /// This function is called when the status of an operation
    /// changed.
    /// </summary>
    /// <param name="operation"></param>
    private void Operation_OnStatusChanged(AsyncOperation operation)
    {
        int num;
        if (this.InvokeRequired)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        if (num == 0)
        {
            WorkerPool.TaskCallback callback = new WorkerPool.TaskCallback(this.Operation_OnStatusChanged);
            object[] args = new object[1];
            args[0] = operation;
            this.BeginInvoke(callback, args);
        }
        else
        {
            this.UpdateStatusBar(operation.Status);
        }
    }

    /// <summary>
    /// TaskProcessor OnEmpty event handler
    /// </summary>
    protected virtual void TaskProcessor_OnEmpty()
    {
        int num;
        if (this.InvokeRequired)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }
        if (num == 0)
        {
            // BeginInvoke does not block, so the worker thread never waits on the UI thread.
            this.BeginInvoke(new WorkerPool.IdleCallback(this.TaskProcessor_OnEmpty));
            return;
        }
        this.EnableGuiControlsAndShowAnimation(false);
    }
    public BaseTaskForm(System.Drawing.Size a) : base(a)
    {
    }
    protected BaseTaskForm()
    {
    }
    protected virtual void InitGuiControls()
    {
    }
    protected virtual void BindToGuiEvents()
    {
    }
    /// <summary>
    /// Derived classes may override this function in order
    /// to enable or disable GUI controls at startup and
    /// after the task is executed.
    /// </summary>
    /// <param name="_animation">True, if execution of the task has just begun. False, if execution of the task ended.</param>
    protected virtual void EnableGuiControlsAndShowAnimation(bool _animation)
    {
    }
    /// <summary>
    /// Derived classes override this function in order
    /// to update the status bar with process information.
    /// </summary>
    /// <param name="_message">a new message, which we must display in the status bar.</param>
    protected virtual void UpdateStatusBar(string _message)
    {
    }
    private void BaseTaskForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Stops every pending and running task so none reports back to a form that is closing.
        this.taskProcessor.StopAll();
    }
}
