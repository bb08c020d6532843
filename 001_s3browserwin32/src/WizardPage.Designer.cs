using System.Windows.Forms;

public class WizardPage : UserControl
{
    public delegate void EnabledHandler( bool enabled );
    public event EnabledHandler EnabledChanged;
    public event EnabledHandler ActiveChanged;

    private void Raise( EnabledHandler handler, bool value )
    {
        if ( handler != null )
        {
            handler( value );
        }
    }
    
    public delegate void CloseHandler( DialogResult result );
    public event CloseHandler CloseRequested;

    public string headerText;
    public string footerText;
    protected object context;
    public bool CanGoNext;
    public bool CanGoBack;
    
    public WizardPage()
    {
    }

    public WizardPage(object context)
        : this()
    {
        this.context = context;
    }

    protected void OnEnabledChanged(bool value)
    {
        this.Raise(this.EnabledChanged, value);
    }

    protected void OnActiveChanged(bool value)
    {
        this.Raise( ActiveChanged, value );
    }

    protected void OnCloseRequested(DialogResult result)
    {
        if ( CloseRequested != null )
        {
            CloseRequested( result );
        }
    }

    public virtual bool Next()
    {
        return true;
    }

    public virtual void Finish()
    {
    }
}
