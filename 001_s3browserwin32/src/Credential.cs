/// <summary>
/// Holds a user name and password pair and converts it to and from one text, with
/// ApiContext.ApiSuffix between the two parts. The password is stored as given and passed through
/// ApiContext.EnsureSuffix on every read, while EncodedPassword returns the stored value.
/// FromXmlNode builds an instance from an element's inner text through the text constructor.
/// Equality and ToString use the password as read.
/// </summary>
public class Credential
{
    public string UserName = null;

    private string storedPassword;
    public string Password
    {
        get
        {
            return ApiContext.EnsureSuffix(storedPassword);
        }
        set
        {
            storedPassword = value;
        }
    }
    public string EncodedPassword
    {
        get
        {
            return storedPassword;
        }
    }

    private Credential()
    {

    }
    public Credential(string userName, string password)
    {
        UserName = userName;
        Password = password;
    }
    public Credential(string text)
    {
        // Only the first separator splits the text, so any later separator stays in the password.
        int separatorIndex = text.IndexOf(ApiContext.ApiSuffix);
        // With no separator the whole text becomes the user name and no password is set.
        if (-1 == separatorIndex)
        {
            UserName = text;
            return;
        }
        UserName = text.Substring(0, separatorIndex);
        Password = text.Substring(separatorIndex + 1);
    }
    public override string ToString()
    {
        string result = UserName;
        // An empty or null password leaves the bare user name, with no trailing separator.
        if (!string.IsNullOrEmpty(Password))
        {
            result = result + ApiContext.ApiSuffix + Password;
        }
        return result;
    }
    public string FormatForDisplay()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        // The account file's element for this pair: the text is XML-escaped, as FromXmlNode reads it back.
        builder.AppendFormat(StringTable.a(26950), System.Security.SecurityElement.Escape(ToString()));
        return builder.ToString();
    }
    public static Credential FromXmlNode(System.Xml.XmlNode node)
    {
        return new Credential(node.InnerText);
    }
    public override bool Equals(object obj)
    {
        Credential other = obj as Credential;
        if (other == null)
        {
            return false;
        }
        bool sameUser = UserName == other.UserName;
        return sameUser && Password == other.Password;
    }
    public override int GetHashCode()
    {
        return UserName.GetHashCode() + Password.GetHashCode();
    }
    public static bool operator ==(Credential set1, Credential set2)
    {
        // A null left operand equals only a null right one; otherwise Equals decides and returns
        // false for null.
        if (!object.ReferenceEquals(set1, null))
        {
            return set1.Equals(set2);
        }
        return object.ReferenceEquals(set2, null);
    }
    public static bool operator !=(Credential set1, Credential set2)
    {
        return !(set1 == set2);
    }
}
