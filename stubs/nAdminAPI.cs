// Stand-in for the vendor's Nirvana admin library (com.lanritro.nirvana.nAdminAPI) and its realm server:
// the realm nsp://HOST:PORT is the file HOST_PORT.realm in the working folder, one leaf a line:
// its kind, its absolute path, then its ACL subjects, e.g. "channel /sales/orders alice@host1 bob@host2".
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using com.lanritro.nirvana.client;

namespace com.lanritro.nirvana.nAdminAPI
{
public class nNode
{
    private readonly string absolutePath;

    internal nNode(string p_name, string p_absolutePath)
    {
        Name = p_name;
        absolutePath = p_absolutePath;
    }

    public string Name { get; }

    public string getAbsolutePath()
    {
        return absolutePath;
    }
}

public class nContainer : nNode
{
    internal readonly List<nNode> nodes = new List<nNode>();

    internal nContainer(string p_name, string p_absolutePath) : base(p_name, p_absolutePath)
    {
    }

    public IEnumerator getNodes()
    {
        return nodes.GetEnumerator();
    }
}

public class nRealmNode : nContainer
{
    private readonly string file;
    private readonly Dictionary<string, nContainer> containers = new Dictionary<string, nContainer>();
    private string[] lines;

    public nRealmNode(nSessionAttributes p_attr) : base(p_attr.rname, "/")
    {
        file = p_attr.rname.Split("://")[^1].Replace(':', '_') + ".realm";
        if (!File.Exists(file))
        {
            throw new Exception("Cannot connect to " + p_attr.rname);
        }
    }

    /// <summary>
    /// Stand-in for the realm's sign-in: every connection is let in.
    /// </summary>
    public bool isAuthorised()
    {
        return true;
    }

    public void waitForEntireNameSpace()
    {
        lines = File.ReadAllLines(file);
        for (int i = 0; i < lines.Length; i++)
        {
            List<string> words = new List<string>(lines[i].Split(' ', StringSplitOptions.RemoveEmptyEntries));
            container(words[1]).nodes.Add(new nLeafNode(this, i, words));
        }
    }

    public void close()
    {
    }

    internal void write(int p_index, string p_line)
    {
        lines[p_index] = p_line;
        File.WriteAllLines(file, lines);
    }

    private nContainer container(string p_path)
    {
        int slash = p_path.LastIndexOf('/');
        if (slash <= 0)
        {
            return this;
        }
        string folder = p_path.Substring(0, slash);
        if (!containers.TryGetValue(folder, out nContainer found))
        {
            found = new nContainer(folder.Substring(folder.LastIndexOf('/') + 1), folder);
            container(folder).nodes.Add(found);
            containers[folder] = found;
        }
        return found;
    }
}

public class nLeafNode : nNode
{
    private readonly nRealmNode realm;
    private readonly int index;
    private readonly List<string> words;

    internal nLeafNode(nRealmNode p_realm, int p_index, List<string> p_words)
        : base(p_words[1].Substring(p_words[1].LastIndexOf('/') + 1), p_words[1])
    {
        realm = p_realm;
        index = p_index;
        words = p_words;
    }

    public bool isChannel()
    {
        return words[0] == "channel";
    }

    public nChannelAttributes getAttributes()
    {
        return new nChannelAttributes(getAbsolutePath());
    }

    public void removeACLEntry(nACLEntry p_entry)
    {
        int at = words.IndexOf(p_entry.subject, 2);
        if (at < 0)
        {
            throw new Exception("No ACL entry " + p_entry.subject + " on channel " + getAbsolutePath());
        }
        words.RemoveAt(at);
        realm.write(index, string.Join(" ", words));
    }
}

public class nACLEntry
{
    internal readonly string subject;

    public nACLEntry(string p_subject)
    {
        subject = p_subject;
    }
}
}
