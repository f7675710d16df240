/*
 * Runs a prize-wheel dialog. Start lays out blinking lights and prize slots in a ring and
 * precomputes each slot's stop angle. A spin click (free, or paid with 5 stones) resets the
 * previous result, starts a decelerating rotation tween and, for normal users, sends a server
 * request. The reply, or login data preloaded for a new user, fills GiftIndex, endAngle, currGold,
 * currStone and sets isrequstAngle. Once the wheel has less than one turn of momentum left and
 * that flag is set, a fixed-step deceleration lands it on endAngle, then credits the reward,
 * re-enables the button and plays highlight and drop animations.
 */
using UnityEngine;
using obtarix.framework.data.binding;
using Cyrador.Game;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Xml.Serialization;
using DG.Tweening;

/// <summary>
/// Implements BGIRequestResult so the HTTP layer reports back here, with the request tag telling
/// the spin result apart from the new-user callback.
/// </summary>
public class TurnTable : MonoBehaviour, BGIRequestResult
{
    private const int TuanTableTag = 1;
    /// <summary>
    /// Tag for the spin-result request, whose reply AnalysisTurnTableUrl parses; TurnTableTag1
    /// marks the new-user report, whose reply is not read.
    /// </summary>
    private const int TurnTableTag = 1;
    private const int TurnTableTag1= 2;
    public Transform animParent;
    public Text tipTxt;
    public GameObject panel;
    public GameObject tipInfo;
    public Transform itemParent;
    public Transform Turntable_Biglights;
    public Transform Turntable_smaillight;
    public GameObject Turntable_bottom1;
    public Text GemNumLabel;
    public Text FreeNumLabel;
    
    public UUIEventListener boxBg;
    public UUIEventListener spinButt;
    public UUIEventListener moreSpinButt;
    public UUIEventListener backButt;

    /// <summary>
    /// Becomes true once a result and endAngle are known; the spinning tween polls it to switch to
    /// deceleration, and the wheel's final stop clears it.
    /// </summary>
    private bool isrequstAngle;
    
    private float beginningSpeed = 0.2f;
    private float rotationTime = 6.5f;
    /// <summary>
    /// Target wheel angle in radians; -1 means no result yet, and resetData restores that value
    /// before every spin.
    /// </summary>
    public float endAngle = -1f;
    public float startSpeed = 0.2f;
    private float _startAngle;
    
    private List<GameObject> lightObjs = new List<GameObject>();
    private List<Transform> itemlist = new List<Transform>();
    /// <summary>
    /// Stop angle in radians for each slot index, filled by GiftRad and read through GiftIndex.
    /// </summary>
    private List<float> giftsRandomRad = new List<float>();
    private List<float> giftsDeg = new List<float>();
    private List<TurnTableAnim> animObjlist = new List<TurnTableAnim>();
    
	/// <summary>
	/// Frames per second, measured by Update over windows of _fpsUpdateInterval seconds.
	/// </summary>
	public float currFrameRate;
	private float _delta;
	private int _frames;
	private float _fpsUpdateInterval = 1.2f;
    
    /// <summary>
    /// Slot index of the current prize into itemlist and giftsRandomRad; -1 means none.
    /// </summary>
    public int GiftIndex = -1;
    /// <summary>
    /// Pending reward from the current result; AddChipsAndGems credits it, and it also chooses
    /// which animations play.
    /// </summary>
    private long currGold;
    private int currStone;
    private enum State { StartTurnTable, StopTurnTable };
    private GameObject[] drop_Chips = new GameObject[1];
    private Image selectImage;
    private UILabel startLabel;
    private UILabel stopLabel;
    private int flag;

    public Text goldsValue;
    
    public Text stoneValue;

    private State state;

    private UITweener tweens;
    public int headid;
    
    /// <summary>
    /// Set in Awake; delayed callbacks check it for null before touching the dialog.
    /// </summary>
    public static TurnTable  intance = null;
    
    /// <summary>
    /// Only tag 1 carries a result to parse; a tag 2 reply is accepted and ignored, and failures
    /// are ignored too.
    /// </summary>
    void BGIRequestResult.requestSuccessed(string responeStr, int requestTag)
    {
        if (requestTag == TurnTableTag)
        {
            AnalysisTurnTableUrl(responeStr);
        }
        else if (requestTag == TurnTableTag1)
        {
            
        }
    }
            
    void BGIRequestResult.requestSuccessedTexture(Texture texture, int requestTag)
    {
        
    }
            
    void BGIRequestResult.requestFail(int requestTag)
    {
        
        
    }
    
    /// <summary>
    /// Write-only setter used as a binding target from Awake; it formats the value with
    /// NumberUtil.formatAddDou for the gold label.
    /// </summary>
    public long setGolds{
        set
        {
            goldsValue.text = NumberUtil.formatAddDou(value.ToString());
        }
        
    }

    public long setStones
    {
        set
        {
            stoneValue.text = NumberUtil.formatAddDou(value.ToString());
        }
    }
   
    void Awake()
    {
        intance = this;
        // Binds the player's golds and stones to setGolds and setStones, so adding to the player
        // elsewhere in this class refreshes both labels.
        Binding.bind(HallInfo.instance.player, this,DataUtil.Hash(
            
            "golds", "setGolds",
            "stones","setStones"
            ));   
    }
    
    
    void Update () {
        // Counts frames over a 1.2 second window, e.g. 72 frames gives 72 / 1.2 = 60; subtracting
        // the interval rather than zeroing keeps the overshoot for the next window.
        _delta += Time.deltaTime;
        _frames++;
        if (_delta >= _fpsUpdateInterval) {
            currFrameRate = _frames / _fpsUpdateInterval;
            _frames = 0;
            _delta -= _fpsUpdateInterval;
        }
    }
    
    void Start () {
        tipTxt.text = Localization.instance.Get("turntabel_tips");
        tipTxt.GetComponent<TextWidth>().refashGridHight();
        
        boxBg.onClick += Close;
        spinButt.onClick += spinClick;
        moreSpinButt.onClick+=MoreSpinClick;
        backButt.onClick+=backClick;
        
        // Random starting orientation in radians, applied about the z axis through
        // QuatFromAngleAxis.
        _startAngle = UnityEngine.Random.Range (0f, 2.0f * Mathf.PI);
        Turntable_bottom1.transform.localRotation = QuatFromAngleAxis(_startAngle, Vector3.forward);
        CopyLights();
        
        // Starts the endless blink loop of the big lights at a slow 0.6 second cycle.
        TweenDuration(0.6f);
        
        // Must run before AnalyTableP_LoginData below, which reads giftsRandomRad by GiftIndex.
        GiftRad();
        
        // For a new-user login with preloaded data, the result is known before any spin, so no
        // server request is needed.
        if (1==Cyrador.UserData.new_user_login && Cyrador.UserData.TableP_login_HT != null)
        {
            AnalyTableP_LoginData(Cyrador.UserData.TableP_login_HT);
        }
        ShowGemsOrFreeObj();
        // Shows the per-spin stone price from player data, while ConsumerGemsToTurnPlate charges a
        // fixed 5.
        GemNumLabel.text = System.Convert.ToString(HallInfo.instance.player.turn_stones) + "/次";
        state = State.StartTurnTable;
    }

    /// <summary>
    /// Tells the hall manager the dialog is going away, then destroys it at once, so any callbacks
    /// scheduled later find their objects gone.
    /// </summary>
    private void Close(GameObject obj)
    {
        SoundsManager.Tap();
        HallSceneManager.intance.OpenOtherDialog(HallSceneManager.HallDialog.turnTable);
        ExternalInterface.sendPush("sendPush");
        
        DestroyImmediate(gameObject);
    }

    private void spinClick(GameObject obj)
    {
        SoundsManager.Tap();
        OnClick();
    }

    /// <summary>
    /// Slides the panel to x -250 to reveal the info tip and disables this button until backClick
    /// slides it back.
    /// </summary>
    private void MoreSpinClick(GameObject obj)
    {
        SoundsManager.Tap();
        tipInfo.SetActive(true);
        SoundsManager.LEVEL_UP();
        panel.transform.DOLocalMoveX(-250, 0.2f);
        moreSpinButt.enabled = false;
    }

    /// <summary>
    /// Also called from resetData with a null object, so every new spin returns the panel to x 0.
    /// </summary>
    private void backClick(GameObject obj)
    {
        SoundsManager.Tap();
        SoundsManager.LEVEL_UP();
        panel.transform.DOLocalMoveX(0, 0.2f).OnComplete(() =>
        {
            moreSpinButt.enabled = true;
            tipInfo.SetActive(false);
        });
    }
    
    private void ShowGemsOrFreeObj(){
        FreeNumLabel.text = Convert.ToString(HallInfo.instance.player.turn_plate);
    }

    /// <summary>
    /// Places 8 big lights every 45° and 24 small lights every 15° on radius 210, then one prize
    /// item per player product on radius 120 every 45°. Only big lights go into lightObjs, so only
    /// they blink. Item i loads the prefab ending in i and is rotated by minus its angle, so it is
    /// turned to match its position on the ring.
    /// </summary>
    private void CopyLights()
    {
        int lightsNum = 24;
        
        int biglightNum = 8;
        
        float currDeg1 = 0;
        
        float currDeg2 = 0;
        
        float R = 210;
        
        float lightItemR = 120;
        
        float ItemCurrDeg = 0;

        for (int i = 0; i < biglightNum; i++) {
            
            GameObject obj = FPanelHelper.CloneObj(Turntable_Biglights,"turnTable_biglightPrefab");
            
            // lightsPos puts 0° at the top and increases clockwise; e.g. 45° at radius 210 gives
            // roughly (148.5, 148.5).
            obj.transform.localPosition = new Vector3(lightsPos(R,currDeg1).x , lightsPos(R,currDeg1).y,0f);
            
            lightObjs.Add(obj);
            
            currDeg1 += 45;
        }
        
        for (int i = 0; i < lightsNum; i++) {
            
            GameObject obj = FPanelHelper.CloneObj(Turntable_smaillight,"turnTable_smailLightPrefab");
            
            obj.transform.localPosition = lightsPos(R,currDeg2);
            
            currDeg2 += 15;
        }
        

        ArrayList list = HallInfo.instance.player.product;
        
        string productName = "TurnTableItemPrefabs/" + "turnTable_ItemPrefab_";

        for (int i = 0; i < list.Count; i++) {

            GameObject option = FPanelHelper.CloneObj (itemParent, productName + i);

			((UnityEngine.UI.Text)(option.transform.Find("Text").GetComponent<UnityEngine.UI.Text>())).text = Convert.ToString (list[i]);

            ((UnityEngine.UI.Text) (option.transform.Find("Text").GetComponent<UnityEngine.UI.Text>())).color = new Color(162f/255f,1f/255f,19f/255f);
            
            option.transform.localPosition = new Vector3(lightsPos(lightItemR,ItemCurrDeg).x , lightsPos(lightItemR,ItemCurrDeg).y,0f);
            
            option.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-ItemCurrDeg));
            
            itemlist.Add (option.transform);

            ItemCurrDeg += 45;
        }

    }
    
    /// <summary>
    /// Shows the prize slot's highlight and pulses its alpha as sin(factor·π), 0 up to 1 and back
    /// to 0, per duration. Each finish restarts the pulse through recursion, and every call also
    /// schedules StopAnimation after 2 seconds, which disables the current tween and leaves the
    /// image fully opaque.
    /// </summary>
    private void FlashSelectRegion(float times)
    {
        if (GiftIndex>=0 && itemlist.Count>0){
            selectImage = itemlist[GiftIndex].FindChild("selectImage").GetComponent<Image>();
            UnityEngine.UI.Text Alphatext = itemlist[GiftIndex].FindChild("Text").GetComponent<UnityEngine.UI.Text>();
            Alphatext.color = Color.white;
            selectImage.gameObject.SetActive(true);
            float duration = times;
            float Alpha = 1.0f;
            Invoke("StopAnimation", 2.0f);
            tweens = TweenFunc.Begin(selectImage.gameObject,duration, delegate(
                float factor, bool isFinished) {
                var show_factor = factor*Mathf.PI;
                Alpha = Mathf.Sin(show_factor);
                selectImage.color = new Color(1f,1f,1f,Alpha);
                if (isFinished){
                    FlashSelectRegion(duration);
                }
            });
        }
    }
    
    /// <summary>
    /// Freezes the highlight visible at full alpha, unlike closeFrashSelectImage, which hides it
    /// and drops the reference.
    /// </summary>
    private void StopAnimation()
    {
            if (tweens!=null)
            {
                tweens.enabled = false;
            }
            flag = 0;
            if (selectImage!=null){
                selectImage.color = new Vector4(1f,1f,1f,1f);
            }
    }

    private void closeFrashSelectImage()
    {
        if (tweens!=null)
        {
            tweens.enabled = false;
        }
        flag = 0;
        UnityEngine.Debug.Log("flag3="+flag);
        if (selectImage!=null){
            selectImage.gameObject.SetActive(false);
            selectImage = null;
        }
    }
    
    
    /// <summary>
    /// Blinks the big lights. show_factor runs from 0 to 1.5π. Up to π/2 (factor 1/3) alpha rises
    /// as sin, it then holds at 1 until π, and from π to 1.5π it falls as |cos|, from 1 to 0. Each
    /// finished cycle turns the light group -15° and restarts with the same duration. Spins call it
    /// with 0.1 for a fast blink and the stop calls it with 0.6.
    /// </summary>
    private void TweenDuration(float times)
    {
        float duration = times;
        
        float Alpha = 1.0f;
        
        TweenFunc.Begin(Turntable_Biglights.gameObject,duration,delegate(
            float factor, bool isFinished) {
            
            float show_factor = factor*Mathf.PI*3/2.0f;
            if (show_factor>Mathf.PI / 2.0f && show_factor <= Mathf.PI){
                show_factor = Mathf.PI / 2.0f;
                Alpha = Mathf.Sin(show_factor);
            }else if (show_factor>Mathf.PI && show_factor <= 1.5f * Mathf.PI){
                Alpha=Mathf.Abs(Mathf.Cos(show_factor));
            }else{
                Alpha = Mathf.Sin(show_factor);
            }
            
            for (int i = 0; i < lightObjs.Count; i++) {
                lightObjs[i].GetComponent<Image>().color = new Color(1f,1f,1f,Alpha);
            }

                    if (isFinished)
                    {
                        Turntable_Biglights.transform.Rotate(0f, 0f, -15);
                        TweenDuration(duration);
                    }
        });
    }

    Vector3 lightsPos(float R,float deg) {
        // Degrees to radians, then x = R·sin and y = R·cos, so the angle is measured clockwise
        // from +y.
        float rad = 0.0174532952f * deg;
        Vector3 pos = new Vector3(R * Mathf.Sin(rad), R * Mathf.Cos(rad),0f);
        return pos;
    }

    /// <summary>
    /// Slot i gets stop angle 357.39 − 45i degrees in radians and placement angle 45i, so stop plus
    /// placement is always 357.39°. For example, slot 1 stops at 312.39°, about 5.452 rad.
    /// </summary>
    private void GiftRad()
    {
        float num = 8;
        
        float itemdeg = 357.39f;

        float deg = 0;
        
        for (int i = 0; i < num; i++) {
            
            float rad = 0.0174532952f * itemdeg;
            
            giftsRandomRad.Add(rad);
            
            giftsDeg.Add(deg);
            
            deg += 45;
            
            itemdeg -= 45;
        }
    }

    /// <summary>
    /// Spins the wheel through closures that share angle and speed. Over 6.5 s, speed (radians per
    /// tick) falls linearly from startSpeed to 0, and each tick adds it to angle modulo 2π.
    /// leftRadius estimates the travel left if that linear slowdown continued, as the area of a
    /// triangle.
    /// </summary>
    void StartRoulette()
    {
        SoundsManager.PlayTurnPlanteSound();
        Vector3 axis = new Vector3(0f,0f,1f);
        float angle = 0f;

        float speed = startSpeed;
        rotationTime = 6.5f;
        UITweener tween = null;
        UITweener _tween = null;
        
        tween = TweenFunc.Begin (Turntable_bottom1.gameObject, rotationTime, delegate(
            float factor, bool isFinished) {
            
            speed = Mathf.Lerp (startSpeed, 0.0f, factor);
            
            Turntable_bottom1.transform.localRotation = QuatFromAngleAxis (-angle, axis);
            
            float fixedFPS = 1.0f / Time.fixedDeltaTime;
            
            float leftRadius = 0;
            
            // With startSpeed 0.2 and 50 fixed ticks per second, leftRadius = 32.5·(1−factor)²; it
            // drops below 2π when factor passes about 0.56.
            leftRadius = speed * (0.0f + (1.0f - factor) * rotationTime * fixedFPS) / 2.0f;
            
            if (leftRadius < 1.0f * 2.0f * Mathf.PI)
            {
                if (isrequstAngle){
                    // Pushes the target one turn ahead when it lies behind the current angle, so
                    // the wheel never runs backwards to reach it.
                    if (endAngle < angle)
                    {
                        endAngle += 2.0f * Mathf.PI;
                    }
                    tween.enabled = false;
                    
                    // Time for a linear slowdown from speed to 0 to cover the remaining distance
                    // at fixedFPS ticks per second. For example, 3 rad at speed 0.088 gives
                    // 3·2/0.088/50 ≈ 1.36 s.
                    float slowTime = Mathf.Abs(endAngle - angle) * 2.0f / speed / fixedFPS; //设定时间
                    FixedTweenFunc.BeginFixedAnim(Turntable_bottom1.gameObject, slowTime, delegate(float f, bool finished)
                    {
                        Turntable_bottom1.transform.localRotation = QuatFromAngleAxis(-angle, axis);
                        angle = (angle + Mathf.Lerp(speed, 0.0f, f)) % (2.0f * Mathf.PI);
                        if (finished)
                        {
                            // Wheel is at rest: clear the flag, slow the light blink, stop the
                            // sound, credit the reward, unlock the button and start the highlight
                            // and drop effects.
                            isrequstAngle = false;
                            TweenDuration(0.6f);
                            SoundsManager.Stop();
                            AddChipsAndGems();
                            PointerButton(true);
                            FlashSelectRegion(0.2f);
                            CopyTurnAnim();
                            // In new-user mode the result came with login data, so the server is
                            // informed only after the wheel stops.
                            if (UserData.new_user_login == 1)
                            {
                                CallbackRequestUrl();
                            }
                            
                        }
                    });
                }else{
                    // No result yet: stop decelerating and keep spinning at the current speed for
                    // up to 10 seconds while waiting for the reply.
                    tween.enabled = false;
                    Debug.LogError("_______:isrequstAngle--"+isrequstAngle+"/GiftIndex-"+GiftIndex+"/endAngle=="+endAngle);
                    
                    _tween = TweenFunc.Begin(Turntable_bottom1.gameObject, 10, delegate(
                                                 float factor1, bool isFinished1) {
                                                     Turntable_bottom1.transform.localRotation = 										              QuatFromAngleAxis (-angle, axis);
                                                     angle = (angle + speed) % (2.0f * Mathf.PI);
                                                     // leftRadius is fixed from the moment of switching
                                                     // and is already below one turn, so in practice this
                                                     // branch waits only for the result flag.
                                                     if (isrequstAngle && leftRadius < 1.0f * 2.0f * Mathf.PI)
                                                     {
                                                         if (endAngle < angle)
                                                         {
                                                             endAngle += 2.0f * Mathf.PI;
                                                         }
                                                         _tween.enabled = false;
                                                     
                                                         float slowTime = Mathf.Abs(endAngle - angle) * 2.0f / speed / fixedFPS; //设定时间
                                                         FixedTweenFunc.BeginFixedAnim(Turntable_bottom1.gameObject, slowTime, delegate(float f, bool finished)
                                                         {
                                                             Turntable_bottom1.transform.localRotation = QuatFromAngleAxis(-angle, axis);
                                                             angle = (angle + Mathf.Lerp(speed, 0.0f, f)) % (2.0f * Mathf.PI);
                                                             if (finished)
                                                             {
                                                                 isrequstAngle = false;
                                                                 TweenDuration(0.6f);
                                                                 SoundsManager.Stop();
                                                                 AddChipsAndGems();
                                                                 PointerButton(true);
                                                                 FlashSelectRegion(0.2f);
                                                                 CopyTurnAnim();
                                                                 if (UserData.new_user_login == 1)
                                                                 {
                                                                     CallbackRequestUrl();
                                                                 }
                            
                                                             }
                                                         });
                                                     }
                                                     // If 10 seconds pass without a result, show a
                                                     // network warning, cancel the pending request by
                                                     // headid and re-enable the spin button.
                                                     if (isFinished1 && isrequstAngle==false){
                                                         string str = Localization.instance.Get("NetworkAnomaly1");
                                                         FPAlertDialog.showDialog(this.gameObject, null,
                                                                 FPAlertDialog.AlertStyle.Warnning, str, true);
                                                         BGHttpRequest.cancelRequest(headid);
                                                         PointerButton(true);
                                                     }
                                                 });

                }
            }
            
            // Runs after the rotation is applied, so each tick shows the previous tick's angle.
            angle = (angle + speed) % (2.0f * Mathf.PI);
        });
        
        // Linear easing keeps factor proportional to time, so speed falls evenly.
        tween.method = UITweener.Method.Linear;
    }

    /// <summary>
    /// Builds the quaternion (axis·sin(a/2), cos(a/2)); with the z axis passed here, only the z and
    /// w parts are non-zero.
    /// </summary>
    public static Quaternion QuatFromAngleAxis(float angle, Vector3 axis) {
        Quaternion q;
        q = new Quaternion ();
        float xc, yc, zc;
        CalDirectionVector (axis, out xc, out yc, out zc); 
        float s = Mathf.Sin (angle / 2.0f);
        q.Set (xc * s, yc * s, zc * s, Mathf.Cos (angle / 2.0f));
        return q;
    }

    /// <summary>
    /// For an input along z, the x and y results are 0 and z is 1.
    /// </summary>
    public static void CalDirectionVector(Vector3 vec, out float directionX, out float directionY, out float directionZ) {
        var n = vec.normalized;
        directionX = Vector3.Dot (n, Vector3.left);
        directionY = Vector3.Dot (n, Vector3.right);
        directionZ = Vector3.Dot (n, Vector3.forward);
    }

    private void OnClick() {
        // Clears the previous result first; for a new user this also reloads login data and sets a
        // free spin.
        resetData();
        if (HallInfo.instance.player.turn_plate > 0) {
            
            if (state == State.StartTurnTable) {
                state = State.StopTurnTable;
            }

            // Normal users spin and request a result at once; new users spend their single spin,
            // and the preloaded result drives the stop.
            if (UserData.new_user_login==0)
            {
                Start_TurnTable ();
                RequestUrl ();
                
            }else if (UserData.new_user_login==1)
            {
                HallInfo.instance.player.turn_plate = 0;
                Start_TurnTable ();
            }
            
        } else {
            // With no free spins left, offers a paid spin through ConsumerGemsToTurnPlate.
            FPAlertDialog.showDialog(this.gameObject, ConsumerGemsToTurnPlate,
                FPAlertDialog.AlertStyle.Message, LangPack.getLang("TurnTableConsumerGems", string.Empty));
        }
    }

    /// <summary>
    /// Returns the dialog to its pre-spin state: panel slid back, prize fields cleared, highlight
    /// hidden, mask on and leftover drop objects destroyed.
    /// </summary>
    private void resetData()
    {
        backClick(null);
        state = State.StartTurnTable;
        // Must run before GiftIndex is reset to -1, since it restores the text color of the slot
        // that won last time.
        if (GiftIndex >= 0){
            var Alphatext = itemlist[GiftIndex].FindChild("Text").GetComponent<UnityEngine.UI.Text>();
            Alphatext.color = new Color(0.63529411764705879f, 0.003921568627450980f, 0.07450980392156863f);
        }
        GiftIndex = -1;
        endAngle = -1f;
        currGold = 0;
        currStone = 0 ;
        if (1==Cyrador.UserData.new_user_login && Cyrador.UserData.TableP_login_HT != null)
        {
            AnalyTableP_LoginData(Cyrador.UserData.TableP_login_HT);
        }
        ShowGemsOrFreeObj();
        closeFrashSelectImage();
        animParent.parent.GetComponent<Mask>().enabled = true;
        delAnimParent();
    }
    
    private void Start_TurnTable()
    {

        // Locks the spin button while turning, starts the rotation and switches the lights to a
        // fast 0.1 second blink.
        flag = 0;
        PointerButton (false);
        UnityEngine.Debug.Log("flag4="+flag);
        UnityEngine.Debug.Log("endAngle="+57.29578f*endAngle);
        StartRoulette ();
        TweenDuration(0.1f);
        ShowGemsOrFreeObj();

    }


    private float RadToDeg(float rad) {
        return rad * 180.0f / Mathf.PI;
    }

    void RequestUrl()
    {
        string str_url = Configs.HttpServerUrl + "/main/ajax.php?r=turnPlate&sk=" + UserData.sessionKey;
        // Keeps the request id so a result timeout in StartRoulette can cancel it.
        headid = BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, str_url, TurnTableTag);
        Debug.Log("TurnTableURl="+Configs.HttpServerUrl + "/main/ajax.php?r=turnPlate");
    }
    // 进入转盘，将最后免费的请求
    void CallbackRequestUrl()
    {
        // Reports the finished new-user spin under tag 2, then clears the new-user flag and login
        // data so later spins take the normal request path.
        string str_url = Configs.HttpServerUrl + "/main/ajax.php?r=turnPlate&new_user_login=" + UserData.new_user_login+"&sk=" + UserData.sessionKey;
        headid = BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, str_url, TurnTableTag1);
        UserData.new_user_login = 0;
        Cyrador.UserData.TableP_login_HT = null;
        Debug.LogError("CallbackRequestUrl="+Configs.HttpServerUrl + "/main/ajax.php?r=turnPlate");
    }

    private void ConsumerGemsToTurnPlate(GameObject obj)
    {
        // A paid spin costs 5 stones, deducted locally after the spin and request start. With
        // fewer than 5, a pay-fail dialog offers the shop.
        if (HallInfo.instance.player.stones >= 5)
        {
            if (state == State.StartTurnTable) {
                state = State.StopTurnTable;
            }
            Start_TurnTable ();

            RequestUrl();

            HallInfo.instance.player.stones -= 5;
        }else
        {
            FPAlertDialog.showDialog(this.gameObject, MoveShop,
                FPAlertDialog.AlertStyle.Warnning, LangPack.getLang("pay_fail", string.Empty));
        }
    }

    /// <summary>
    /// Closes (destroys) this dialog, then opens the shop on the stone purchase tab.
    /// </summary>
    public void MoveShop(GameObject obj)
    {
        Close(this.boxBg.gameObject);
        HallShopManger.intance.GetComponent<PositionTween>().SetPositon();
        HallShopManger.intance.listener(HallShopManger.intance.buyStoneButt.gameObject);
        HallShopManger.intance.showPanel(true);
    }

    /// <summary>
    /// Parses the JSON reply. State 1 yields the slot, reward, remaining free spins and target
    /// angle, then sets isrequstAngle so the spinning wheel can start stopping. Any other state or
    /// unparsable text leaves the flag false, which leads to the 10 second timeout.
    /// </summary>
    private void AnalysisTurnTableUrl(string responeStr)
    {
        Hashtable hash = MiniJSON.jsonDecode(responeStr) as Hashtable;
        if(hash == null)
        {
            return;
        }
        int state = Convert.ToInt32(hash["state"]);
        if (state==1){
            int num = Convert.ToInt32(hash["num"]);
            GiftIndex = numToGiftIndex(num);
				currGold = Convert.ToInt64(hash["golds"]);
				currStone = Convert.ToInt32(hash["stones"]);
            int turn_plate = Convert.ToInt32(hash["turn_plate"]);
            HallInfo.instance.player.turn_plate = turn_plate;
            FreeNumLabel.text =turn_plate.ToString();
            isrequstAngle = true;
            endAngle = giftsRandomRad[GiftIndex];
            
        }else if (state == 0)
        {
            
        }
    }

    /// <summary>
    /// Applies a preloaded new-user result. Setting turn_plate to 1 lets OnClick pass its free-spin
    /// check.
    /// </summary>
    private void AnalyTableP_LoginData(Hashtable data)
    {
        if (data==null)
        {
            return;
        }
        int num = Convert.ToInt32(data["num"]);
        GiftIndex = numToGiftIndex(num);
        endAngle = giftsRandomRad[GiftIndex];
		
		currGold = Convert.ToInt64(data["golds"]);
		currStone = Convert.ToInt32(data["stones"]);

        HallInfo.instance.player.turn_plate = 1;
        isrequstAngle = true; 
        
        Debug.LogError("AnalyFristLoginData:"+MiniJsonExtensions.toJson(data));
    }

    /// <summary>
    /// Adds the reward to the player, which refreshes the bound labels. Twenty frames later a
    /// floating "+amount" text appears, for gold if any was won, otherwise for stones.
    /// </summary>
    private void AddChipsAndGems()
    {
        HallInfo.instance.player.golds += currGold;
        HallInfo.instance.player.stones += currStone;
        
        FrameDelayCall.Add(new FrameDelayCall.DelayCall(()=>
        {  
            if (intance== null){
                return;
            }
            if (currGold > 0){
                TextAnimation(currGold.ToString());
            }else if (currStone > 0)
            {
                TextAnimation(currStone.ToString());
            }
        }),20);
    }

    /// <summary>
    /// Clones a floating label beside the gold or stone counter. It fades in while rising to y 40
    /// over 0.3 s, waits 60 frames, then rises to 80 while fading out and is destroyed. Gold takes
    /// priority when both are positive.
    /// </summary>
    private void TextAnimation(string changNum)
    {
        if (intance==null)
        {
            return;
        }
        GameObject currentObj = null;
        
        if (currGold > 0)
        {
            currentObj = FPanelHelper.CloneObj(goldsValue.transform.parent,"TextAnim");
            currentObj.transform.localPosition = new Vector3(175,0f,0f);
        }else if(currStone>0){
            currentObj = FPanelHelper.CloneObj(stoneValue.transform.parent,"TextAnim");
            currentObj.transform.localPosition = new Vector3(166f,0f,0f);
        }
        
        if (currentObj.GetComponent<UnityEngine.UI.Text>()){
            currentObj.GetComponent<UnityEngine.UI.Text>().text = "+ "+NumberUtil.formatAddDou(changNum);
            currentObj.GetComponent<UnityEngine.UI.Text>().color = new Color(0.972549f, 0.9843137f, 0.07058824f, 0f);
        }

        UGUI_TweenFunc.Begin(currentObj, 0.3f, delegate(float factor, bool isFinished)
        {
            if (currentObj==null)
            {
                return;
            }
            currentObj.GetComponent<UnityEngine.UI.Text>().color = new Color(0.972549f, 0.9843137f, 0.07058824f, factor);
        });
        
        currentObj.transform.DOLocalMoveY(40, 0.3f).OnComplete(() =>
        {
            FrameDelayCall.Add(new FrameDelayCall.DelayCall(()=>
            {
                if (currentObj==null)
                {
                    return;
                }
                
                currentObj.transform.DOLocalMoveY(80, 0.3f).OnComplete(() =>
                {
                    if (currentObj==null)
                    {
                        return;
                    }
                    Destroy(currentObj);
                    currentObj = null;
                });
                
                UGUI_TweenFunc.Begin(currentObj, 0.3f, delegate(float factor, bool isFinished)
                {
                    if (currentObj==null)
                    {
                        return;
                    }
                    currentObj.GetComponent<UnityEngine.UI.Text>().color = new Color(0.972549f, 0.9843137f, 0.07058824f,1-factor);
                });
            }),60);
        });

        
    }

    /// <summary>
    /// Enables or disables both the button and its listener, and dims the image to half alpha while
    /// locked.
    /// </summary>
    private void PointerButton(bool isOpen)
    {
        if (isOpen)
        {
            spinButt.GetComponent<UnityEngine.UI.Button>().enabled = true;
            spinButt.GetComponent<UUIEventListener>().enabled = true;
            spinButt.GetComponent<Image>().color = new Vector4(1f,1f,1f,1f);
            
        }else
        {
            spinButt.GetComponent<UnityEngine.UI.Button>().enabled = false;
            spinButt.GetComponent<UUIEventListener>().enabled = false;
            spinButt.GetComponent<Image>().color = new Vector4(1f,1f,1f,0.5f);
        }
    }
    
    /// <summary>
    /// 数字转化角度（高配转低配）
    /// </summary>
    private int numToGiftIndex( int num)
    {
        // Maps the server's number to a slot index: 0→0, 1→3, 2→6, 3→1, 4→5, 5→4, 6→2, 7→7. It
        // also writes GiftIndex; for any other number it returns -1 and leaves the field
        // unchanged.
        if (num == 0)
        {
            GiftIndex = 0;
        }
        else if (num == 1)
        {
            GiftIndex = 3;
        }
        else if (num == 2)
        {
            GiftIndex = 6;
        }
        
        else if (num == 3)
        {
            GiftIndex = 1;
        }
        else if (num == 4)
        {
            GiftIndex = 5;
        }
        else if (num == 5)
        {
            GiftIndex = 4;
        }
        
        else if (num == 6)
        {
            GiftIndex = 2;
        }
        else if (num == 7)
        {
            GiftIndex = 7;
        }
        else
        {
            return -1;
        }
        return GiftIndex;
    }
    
    private void CopyTurnAnim()
    {
        // Runs only when something was won: spawns drop objects now and, 1.2 s later, flies some
        // of them to the counter.
        if (currGold > 0 || currStone>0)
        {
            SoundsManager.PlayChipsDropSound();
            StartCoroutine(deleyAnim());
            FrameDelayCall.AddTime(new FrameDelayCall.DelayCall(()=>
            {  
                if (intance== null){
                    return;
                }
                StartCoroutine(SecondelayAnim());
            }),1.2f);
        }
    }
    
    /// <summary>
    /// Clears earlier drop objects, then spawns 10 chip or stone objects at zero scale, 0.1 s
    /// apart, each starting its own animation.
    /// </summary>
    private IEnumerator deleyAnim()
    {
        string path=string.Empty;
        int len = 0;
        if (currGold>0)
        {
            path = "TurnTableItemPrefabs/ChipAnimation";
            len=10;
        }else if (currStone>0)
        {
            path = "TurnTableItemPrefabs/stoneAnimation";
            len=10;
        }
        delAnimParent();
        
        for (int i=0 ; i<len;i++)
        {
            GameObject obj = FPanelHelper.CloneObj(animParent, path);
			obj.transform.localScale = Vector3.zero;
            Vector3 pos = spinButt.transform.localPosition;
            
            animObjlist.Add(obj.GetComponent<TurnTableAnim>());
            if (currGold>0)
            {
                obj.GetComponent<TurnTableAnim>().Chip_Anim();
            }
            else if (currStone>0)
            {
                obj.GetComponent<TurnTableAnim>().Stone_Anim();
            }
            yield return new WaitForSeconds(0.1f);

        }
    }
    
    private IEnumerator SecondelayAnim()
    {
        // Targets are converted into the mask parent's space; e.g. with the parent at (20, -40)
        // the gold target is (-82, -220).
        float chip_x = -62f - animParent.parent.localPosition.x;
        float stone_x = 129f - animParent.parent.localPosition.x;
        float chip_y = -260f - animParent.parent.localPosition.y;
        float stone_y = -260f - animParent.parent.localPosition.y;
        Vector3 currEndPos = Vector3.zero;
        if (currGold > 0)
        {
            currEndPos = new Vector3(chip_x,chip_y,0f);
        }else if (currStone > 0)
        {
            currEndPos = new Vector3(stone_x,stone_y,0f);
        }
        // Turns the mask off so the flying objects can leave its area.
        animParent.parent.GetComponent<Mask>().enabled = false;
        
        int len = animObjlist.Count;
        
        if (len>=3)
        {
            // Sends only the last three spawned objects, newest first, 0.1 s apart; the count
            // check skips indices the list no longer holds.
            for (int i = len-1; i >= len - 3; i--)
            {
                if (animObjlist.Count > i){
                    animObjlist[i].GetComponent<TurnTableAnim>().stoneAnim(currEndPos);
                }
                yield return new WaitForSeconds(0.1f);
            }

        }
        // After a further 0.5 s, destroys all drop objects and turns the mask back on.
        FrameDelayCall.AddTime(new FrameDelayCall.DelayCall(()=>
        {
            delAnimParent();
            animParent.parent.GetComponent<Mask>().enabled = true;
        }),0.5f);
    }
    
    /// <summary>
    /// 移除动画脚本
    /// </summary>
    private void delAnimParent()
    {
        // Destroys the GameObject behind each recorded animation, then empties the list so it is
        // not destroyed twice.
        foreach (TurnTableAnim obj in animObjlist)
        {
            Destroy(obj.gameObject);
        }
        animObjlist.Clear();
    }
}
