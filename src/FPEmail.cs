/*
 * Holds one mail record as string-keyed values in a DependencyObject. Each property reads its key
 * through GET with a fallback and writes it through SET under the same key. Every property is
 * typed as string, including ids, gold amounts and times, so callers parse numbers themselves.
 * username, nickname, title and ps fall back to placeholder text when unset.
 */
using obtarix.framework.data;
using Cyrador.Game;

public class FPEmail : DependencyObject
{
    public string toid
    {
        get
        {
            return (string)GET("toid", 0);
        }
        set
        {
            // Setters store the given string as is; nothing here checks that ids or amounts are
            // numeric.
            SET("toid", value);
        }
    }

    public string pid
    {
        get
        {
            // pid, sendtime and state fall back to the string "0", so an unset value still parses
            // as zero.
            return (string)GET("pid", "0");
        }
        set
        {
            SET("pid", value);
        }
    }

    public string username
    {
        get
        {
            return (string)GET("username", "Cyrador9");
        }
        set
        {
            SET("username", value);
        }
    }

    public string nickname
    {
        get
        {
            return (string)GET("nickname", "CyradorNine");
        }
        set
        {
            SET("nickname", value);
        }
    }

    public string fromid
    {
        get
        {
            return (string)GET("fromid", 0);
        }
        set
        {
            SET("fromid", value);
        }
    }

    public string gender
    {
        get
        {
            return (string)GET("gender", 'f');
        }
        set
        {
            SET("gender", value);
        }
    }

    public string golds
    {
        get
        {
            return (string)GET("golds", 0);
        }
        set
        {
            SET("golds", value);
        }
    }

    public string sendtime
    {
        get
        {
            return (string)GET("sendtime", "0");
        }
        set
        {
            SET("sendtime", value);
        }
    }

    public string readtime
    {
        get
        {
            return (string)GET("readtime", 0);
        }
        set
        {
            SET("readtime", value);
        }
    }

    public string dateline
    {
        get
        {
            return (string)GET("dateline", 0);
        }
        set
        {
            SET("dateline", value);
        }
    }

    public string state
    {
        get
        {
            return (string)GET("state", "0");
        }
        set
        {
            SET("state", value);
        }
    }

    public string title
    {
        get
        {
            // title and ps share the same fallback text, so an unset ps reads the same as an unset
            // title.
            return (string)GET("title", "no title email!");
        }
        set
        {
            SET("title", value);
        }
    }

    public string ps
    {
        get
        {
            return (string)GET("ps", "no title email!");
        }
        set
        {
            SET("ps", value);
        }
    }
}
