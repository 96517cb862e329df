// Stand-in for the vendor's Nirvana client library (com.lanritro.nirvana.client):
// only the members that delchanacl calls.
namespace com.lanritro.nirvana.client
{
public class nSessionAttributes
{
    internal readonly string rname;

    public nSessionAttributes(string p_rname)
    {
        rname = p_rname;
    }
}

public class nChannelAttributes
{
    private readonly string name;

    internal nChannelAttributes(string p_name)
    {
        name = p_name;
    }

    public string getName()
    {
        return name;
    }
}
}
