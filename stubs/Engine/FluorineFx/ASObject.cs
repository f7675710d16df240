// Stand-in for FluorineFx's FluorineFx.ASObject (an anonymous AMF object: names to values) and FluorineFx.ObjectEncoding.
using System.Collections.Generic;

namespace FluorineFx
{
    public class ASObject : Dictionary<string, object>
    {
    }

    public enum ObjectEncoding
    {
        AMF3 = 3,
    }
}
