/*
 * Runs MySQL's connect and close against a reachable and an unreachable host. Each run happens in
 * a fresh application domain that is unloaded afterwards.
 */
using System;
using SlideShowConsole;
using Xunit;

public class MySQLTests
{
    // MySQL reads MYSQL_HOST once, so each host is tried in an application domain of its own.
    private static string ConnectAndClose(string host)
    {
        // Environment variables are process-wide, so setting this one before the domain exists
        // lets the new MySQL instance read this host.
        Environment.SetEnvironmentVariable("MYSQL_HOST", host);
        AppDomain domain = AppDomain.CreateDomain(host, null, AppDomain.CurrentDomain.SetupInformation);
        try
        {
            domain.DoCallBack(() =>
            {
                MySQL ms = new MySQL();
                bool connected = ms.connect();
                // The && skips close when connect fails, which gives False False. The result comes
                // back as a string through the domain's data slot.
                AppDomain.CurrentDomain.SetData("result", connected + " " + (connected && ms.close()));
            });
            return (string)domain.GetData("result");
        }
        finally
        {
            AppDomain.Unload(domain);
        }
    }

    [Fact]
    public void ConnectsToLocalMariaDbAndCloses()
    {
        Assert.Equal("True True", ConnectAndClose("127.0.0.1"));
    }

    [Fact]
    public void ConnectFailsWhereNoServerAnswers()
    {
        Assert.Equal("False False", ConnectAndClose("127.0.0.2"));
    }
}
