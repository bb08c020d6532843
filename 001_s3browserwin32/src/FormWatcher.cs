/// <summary>
/// Created by LayoutForm each time its window handle is created. Its callers use nothing of it
/// but the constructor, so it only keeps the form it was made for.
/// </summary>
internal class FormWatcher
{
    private readonly System.Windows.Forms.Form form;

    public FormWatcher(System.Windows.Forms.Form form)
    {
        this.form = form;
    }
}
