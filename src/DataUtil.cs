using System.Collections;

public static class DataUtil
{
    /// <summary>
    /// Builds a Hashtable from alternating keys and values: Hash("a", 1, "b", 2).
    /// </summary>
    public static Hashtable Hash(params object[] keyValues)
    {
        Hashtable ht = new Hashtable();
        for (int i = 0; i + 1 < keyValues.Length; i += 2)
        {
            ht[keyValues[i]] = keyValues[i + 1];
        }
        return ht;
    }
}
