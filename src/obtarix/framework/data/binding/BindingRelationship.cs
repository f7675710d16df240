/*
 * Plain record of one binding between a DependencyObject source and a target, with its mode,
 * arguments and map, printable with the map encoded as JSON.
 */
namespace obtarix.framework.data.binding
{
    public class BindingRelationship
    {
        public object[] args;
        public System.Collections.Hashtable map;
        public BindingMode mode;
        public DependencyObject source;
        public object target;

        public BindingRelationship()
        {
        }

        public override string ToString()
        {
            return "[BindingRelationship:from:" + source.GetType() + ",to:" + target.GetType() + ",mode:" + mode.ToString() + "]" + MiniJSON.jsonEncode(map);
        }
    }
}
