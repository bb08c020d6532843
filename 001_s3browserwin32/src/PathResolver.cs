using System.IO;

/// <summary>
/// Expands the local paths chosen for an upload. Each file is reported through Target and each
/// folder through DirectoryFound, whose entries are then expanded in turn; while a handler runs,
/// Item is the local path and Label the object key it goes to: the prefix followed by the path
/// below the chosen item, with ApiContext.ApiSuffix between the parts.
/// </summary>
public class PathResolver : AsyncOperation
{
    public event OperationHandler Target;
    public event OperationHandler DirectoryFound;

    public string Item;
    public string Label;

    private readonly string prefix;
    private readonly string[] paths;

    public PathResolver(string bucket, string prefix, string[] paths)
    {
        BucketName = bucket;
        this.prefix = prefix;
        this.paths = paths;
        AssignStatus();
    }

    protected override void AssignStatus()
    {
        Status = BucketName + ApiContext.ApiSuffix + prefix;
    }

    public override bool Do()
    {
        if (!base.Do())
            return false;
        foreach (string path in paths)
        {
            if (isCancelled)
                break;
            Resolve(path, prefix + Path.GetFileName(path));
        }
        return true;
    }

    private void Resolve(string localPath, string key)
    {
        Item = localPath;
        if (!LongPathFileSystem.IsDirectory(localPath))
        {
            Label = key;
            Target?.Invoke(this);
            return;
        }
        Label = key + ApiContext.ApiSuffix;
        DirectoryFound?.Invoke(this);
        string folderKey = Label;
        foreach (string entry in LongPathFileSystem.EnumerateEntries(localPath, "*"))
            Resolve(entry, folderKey + Path.GetFileName(entry));
    }
}
