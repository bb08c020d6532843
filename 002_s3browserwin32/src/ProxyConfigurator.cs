/*
 * Sets a proxy built from AppSettings on a web request when a settings flag enables it.
 * CreateProxy adds network credentials only when a second flag is set and the user name setting is
 * non-empty.
 */
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;
using Ionic.Zip;

public static class ProxyConfigurator
{
    public static void ApplyProxy(System.Net.WebRequest com)
    {
        if (!AppSettings.hc_.j.hb_)
        {
            // Returning early leaves whatever proxy the request already had.
            return;
        }

        com.Proxy = CreateProxy() as System.Net.IWebProxy;
    }

    public static System.Net.WebProxy CreateProxy()
    {
        System.Net.WebProxy result = new
        System.Net.WebProxy(AppSettings.hc_.k.a, AppSettings.hc_.l.gy_);

        if (!AppSettings.hc_.m.hb_)
        {
            return result;
        }

        if (!string.IsNullOrEmpty(AppSettings.hc_.n.a))
        {
            result.Credentials = new System.Net.NetworkCredential(AppSettings.hc_.n.a, AppSettings.hc_.o.a, AppSettings.hc_.p.a);
        }

        return result;
    }
}
