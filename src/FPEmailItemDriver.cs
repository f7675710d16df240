using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class FPEmailItemDriver : MonoBehaviour {

    public RawImage headPhoto;
    public Text nickname;
    public Text daytime;

    FPEmail _fpEmail;
    public FPEmail fpEmail
    {
        get
        {
            return _fpEmail;
        }
        set
        {
            // Assigning null throws on the next lines, so only set this with a real email.
            _fpEmail = value;

            int status = 0;
            var subject = string.Empty;
            // Only a state of "0" shows the unread marker.
            unreadImage.enabled = _fpEmail.state == "0";
            daytime.text = FPDateUtils.getMyDate("yyyy-MM-dd HH:mm", fpEmail.sendtime);
            nickname.text = fpEmail.nickname;

            requireheadImageUrl();
        }
    }
    public Button buttClick;
    public GameObject showSelectItem;
    public Image unreadImage;
    public Image hot;
    static HttpRequestCallBack jx;
    void requireheadImageUrl()
    {
        string URL = Configs.HttpServerAvatarUrl + fpEmail.username;
        BGHttpRequest.simpleRequest((data) =>
        {
            if (data == null)
            {
                // A null response retries the avatar request after a delay, with no limit on
                // attempts.
                FrameDelayCall.Add(() => requireheadImageUrl(), 200, null, false, false);
                return;
            }
            Texture2D t = data as Texture2D;
            // The item may be destroyed before the image arrives; Unity's null check catches that.
            if (headPhoto == null)
            {
                return;
            }
            headPhoto.texture = t;
        }, BGHttpRequest.RequestType.IMAGE, URL);

    }
     
    public void RequireDeletEmailUrl()
    {
        string URL = Configs.HttpServerUrl + "/main/mail.php?sessionKey=" + UserData.sessionKey + "&ac=delete&pids=" + "[" + fpEmail.pid + "]";
        // The logged URL leaves out the session key.
        Debug.LogError("删除邮件并请求PHP:" + Configs.HttpServerUrl + "/main/mail.php?ac=delete&pids=[" + fpEmail.pid + "]");
        BJRequestURL.RequestTextUrl(URL, (data) =>
        {
            if (data == null)
            {
                return;
            }

        });
    }
}
