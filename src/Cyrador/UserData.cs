using System.Collections;

namespace Cyrador {
    /// <summary>
    /// The session's UserData under the Cyrador name: the values live in the global UserData.
    /// </summary>
    public static class UserData
    {
        public static int new_user_login {
            get { return global::UserData.new_user_login; }
            set { global::UserData.new_user_login = value; }
        }

        public static Hashtable TableP_login_HT {
            get { return global::UserData.TableP_login_HT; }
            set { global::UserData.TableP_login_HT = value; }
        }
    }
}
