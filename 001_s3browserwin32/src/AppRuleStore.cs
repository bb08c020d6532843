/*
 * Exposes one shared RuleStore kept in State.xml under the settings folder and creates it on first
 * use. The volatile field and the double-checked lock on syncRoot stop concurrent first calls from
 * building two.
 */
using System.IO;

public class AppRuleStore : RuleStore
{
    private static volatile AppRuleStore instance = null;
    private static object syncRoot = new object();

    private AppRuleStore()
        : base(Path.Combine(XmlSettingsBase.SettingsFolder, "State.xml"))
    {
    }

    public static AppRuleStore Instance
    {
        get
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                        instance = new AppRuleStore();
                }
            }
            return instance;
        }
    }
}
