/*
 * Deletes one access-control entry from one channel, reached from the command line. The
 * constructor reads four arguments into fields, connects to the named realm, waits for its
 * namespace and walks it depth-first. Each channel whose absolute path equals the requested name
 * loses the entry for user@host. getOptions has to run before the connection is made, since every
 * later step reads the fields it fills.
 */
using System;
using System.Collections;

using com.lanritro.nirvana.nAdminAPI;
using com.lanritro.nirvana.client;

namespace com.lanritro.nirvana.nAdminAPI.apps
{
/// <summary>
/// The delchanacl program will delete a channel ACL entry
/// </summary>
public class delchanacl
{
    /// <summary>
    /// Filled by getOptions. searchNodes compares channelName, and removeSubject and dump read name
    /// and host.
    /// </summary>
    private string realm;
    private string name;
    private string host;
    private string channelName;
    private nSessionAttributes attr;
    private nRealmNode node;

    public delchanacl(string[] args)
    {
        try
        {

            // Bad or too few arguments end the process here with exit code 1, before any
            // connection is attempted.
            getOptions(args);

            Console.WriteLine("Connecting to " + realm);
            attr = new nSessionAttributes(realm);

            node = new nRealmNode(attr);

            if (node.isAuthorised() == false)
            {
                Console.WriteLine("User not authorised on this node " + realm);
                return;
            }

            // The walk below reads the tree through getNodes, so the full namespace is awaited
            // first.
            node.waitForEntireNameSpace();

            searchNode(node);

            // close the connecton to the node.
            node.close();
        }
        catch (Exception e)
        {
            // Connection and walk errors are only printed, so Main still exits with 0.
            Console.WriteLine(e.Message);
        }
    }


    public virtual void removeSubject(nRealmNode p_node, nLeafNode p_leaf)
    {
        try
        {


            Console.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
            Console.WriteLine("Removing ACL entry for channel " + p_leaf.getAttributes().getName() + " on realm " + p_node.Name);
            Console.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
            Console.WriteLine("Removing entry for " + name + "@" + host);
            // The entry is keyed by the joined subject string: user "bob" and host "localhost"
            // give "bob@localhost".
            p_leaf.removeACLEntry(new nACLEntry(name + "@" + host));

            dump();
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }


    private void searchNodes(nRealmNode p_node, IEnumerator p_nodes)
    {

        // Depth-first walk. Leaves are tested, nested realms restart through searchNode with
        // themselves as the realm, and containers recurse while keeping the current realm for
        // reporting.
        while (p_nodes.MoveNext())
        {
            object o = p_nodes.Current;
            if (o is nLeafNode)
            {
                nLeafNode leaf = (nLeafNode)o;
                string absolutePath = leaf.getAbsolutePath();
                Console.WriteLine("Found channel " + absolutePath);

                // Every leaf path is printed, but only a channel whose absolute path equals
                // channelName exactly is changed. Several matches would each be handled.
                if (leaf.isChannel() && absolutePath.Equals(channelName))
                {

                    removeSubject(p_node, leaf);
                }
            }
            else if (o is nRealmNode)
            {
                searchNode((nRealmNode)o);
            }
            else if (o is nContainer)
            {
                nContainer c = (nContainer)o;
                searchNodes(p_node, c.getNodes());
            }

        }
    }

    private void searchNode(nRealmNode p_node)
    {

        try
        {

            // An exception here stops only this realm's walk; a caller walking an enclosing realm
            // carries on with its next node.
            searchNodes(p_node, p_node.getNodes());
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }

    }

    /// <summary>
    /// Sets the name and host components of this ACL set.
    /// </summary>
    public virtual void setSubject(string p_name, string p_host)
    {
        // Overwrites the same fields getOptions fills; the constructor never calls this.
        name = p_name;
        host = p_host;
    }

    public virtual void dump()
    {
        Console.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        Console.WriteLine("NAME                   : " + name);
        Console.WriteLine("HOST                   : " + host);
        Console.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");

    }

    public virtual void getOptions(string[] args)
    {
        // Four arguments are required and any beyond the fourth are ignored.
        if (args == null || args.Length < 4)
        {
            Usage();
            Environment.Exit(1);
        }
        realm = args[0];
        if (realm == null)
        {
            Usage();
            Environment.Exit(1);
        }

        name = args[1];
        if (name == null)
        {
            Usage();
            Environment.Exit(1);
        }

        host = args[2];
        if (host == null)
        {
            Usage();
            Environment.Exit(1);
        }

        channelName = args[3];
        if (channelName == null)
        {
            Usage();
            Environment.Exit(1);
        }
    }

    /// <summary>
    /// The main entry point 
    /// </summary>
    /// <param name="args"> The command line arguments </param>
    private static void Main(string[] args)
    {
        // All the work happens inside the constructor; the process then exits with 0 whatever the
        // outcome.
        new delchanacl(args);
        Environment.Exit(0);
    }

    private static void Usage()
    {
        Console.WriteLine("Usage ...\n");
        Console.WriteLine("ndelchanacl <rname> <user> <host> <channel name> \n");
        Console.WriteLine("<Required Arguments> \n");
        Console.WriteLine("<rname> - the rname of the server to connect to");
        Console.WriteLine("<user> - User name parameter for the channel to delete the ACL entry from");
        Console.WriteLine("<host> - Host name parameter for the channel to delete the ACL entry from");
        Console.WriteLine("<channel name> - Channel name parameter for the channel to delete the ACL entry from");
        Console.WriteLine("\n[Optional Arguments] \n");
        Console.WriteLine("\n\nNote: -? provides help on environment variables \n");
    }
}
}
