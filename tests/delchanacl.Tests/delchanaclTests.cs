/*
 * Each test writes a three-leaf realm file named for its own port, captures the console, runs
 * delchanacl on /sales/orders for a user at host1, then checks the printed text and the file left
 * behind. Separate ports keep the two tests' realm files apart.
 */
using System;
using System.IO;

using com.lanritro.nirvana.nAdminAPI.apps;
using Xunit;

public class delchanaclTests
{
    private static readonly string[] realm =
    {
        "channel /sales/orders alice@host1 bob@host2",
        "channel /sales/returns alice@host1",
        "queue /jobs/work alice@host1",
    };

    private static string run(string p_port, string p_user)
    {
        // Rewritten on every run, so each test starts from the same three lines.
        File.WriteAllLines("localhost_" + p_port + ".realm", realm);
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        new delchanacl(new[] { "nsp://localhost:" + p_port, p_user, "host1", "/sales/orders" });
        return output.ToString();
    }

    [Fact]
    public void removesTheEntryFromTheNamedChannelOnly()
    {
        string output = run("9100", "alice");

        Assert.Contains("Found channel /jobs/work", output);
        Assert.Contains("Removing entry for alice@host1", output);
        // Only the first line may change; alice@host1 stays on /sales/returns.
        string[] expected = (string[])realm.Clone();
        expected[0] = "channel /sales/orders bob@host2";
        Assert.Equal(expected, File.ReadAllLines("localhost_9100.realm"));
    }

    [Fact]
    public void anEntryTheChannelDoesNotHoldLeavesTheRealmAsItWas()
    {
        string output = run("9101", "carol");

        Assert.Contains("No ACL entry carol@host1 on channel /sales/orders", output);
        Assert.Equal(realm, File.ReadAllLines("localhost_9101.realm"));
    }
}
