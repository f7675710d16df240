/*
 * Records its GameObject in current. A Register-type button destroys itself and shows getMoney
 * once a Cyrador account exists or the login is not a guest login, and a click opens the form of
 * loginType.
 */
using UnityEngine;

public class CyradorHallNewAccountBtn : MonoBehaviour
{
    public static GameObject current = null;

    void Awake()
    {
        current = gameObject;
        if (CyradorRegLoginManager.isCyradorAcccountCreate ||UserData.loginType!=UserData.LoginType.GUEST)
        {
            if (loginType == CyradorRegLoginManager.formType.Register)
            {
                Destroy(current);
                getMoney.SetActive(true);

            }
        }
    }

    public GameObject getMoney;
    public CyradorRegLoginManager.formType loginType = CyradorRegLoginManager.formType.Register;
    public void OnClick()
    {        
        CyradorRegLoginManager.GoLoginReg(loginType);
    }
}
