/*
 * Shows global pop-up panels on the scene's Canvas through one persistent Tips component. A static
 * constructor creates that component on a new GameObject kept across scene loads, and getInstance
 * hands it out. Each panel kind has one static slot: the show methods load its prefab from
 * Resources only while the slot is null, otherwise reuse the live panel, then parent it to the
 * object named Canvas, reset scale and position, and fill texts found by child name. Timed panels
 * close through Invoke on this component and two-button panels from their click handlers; each
 * close destroys the panel and nulls its slot so the next show loads a fresh copy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// 一个全局显示提示框的类。 
/// </summary>
public class Tips : MonoBehaviour
{
    //方便调用，将要实例化的对象保存为静态变量
    //1个文字提示
    static GameObject mInfo = null;
    //在线请稍后的等待圆圈
    static GameObject mCircleprocess = null;
    //一个包括文字和button的对话框
    static GameObject mDialog = null;
    //1个文字提示
    static GameObject mInfo1 = null;
    //故事页提示
    static GameObject mStoryPage = null;
    //故事页提示面板结尾的报告文字
    static GameObject mTxtMsg = null;
    //故事页提示面板结尾中的listView
    static GameObject mBtnListMsg = null;
    //一个包括文字和button的对话框
    static GameObject mDialogGameover = null;
    //商店提示
    static GameObject mShopLayer = null;
    //为实例化的tips动态创建一个GameObject
    static Tips thiz;//静态实例

    //确认按钮前的检查，返回true才继续
    public delegate bool onCheckRise();

    /// <summary>
    /// Runs once, the first time getInstance or any static member is used, so thiz is set before
    /// any caller reaches it; because it creates a GameObject, that first use has to happen on
    /// Unity's main thread.
    /// </summary>
    static Tips()
    {
        GameObject a = new GameObject("Tips");
        //不会被销毁
        GameObject.DontDestroyOnLoad(a);
        // Invoke and CancelInvoke in the show methods are scheduled on this component, so the
        // timers live as long as the Tips GameObject.
        thiz = a.AddComponent<Tips>();
    }
    /// <summary>
    /// The static constructor has already run by the time this returns, so thiz is the component
    /// created there.
    /// </summary>
    public static Tips getInstance()
    {
        return thiz;
    }
    //输入：info:字符串，time：隐藏时间
    public void Info(string inf, int time)
    {
        // The panel is created once and reused: while mInfo is non-null, another Info call only
        // replaces the text and re-centers the existing panel.
        if (mInfo == null)
        {
            //resources。load（）:加载文件
            //“ui_info/pal_info” = string path
            //从ui_info文件夹里加载pal_info的一个预设物体时会返回一个预设物对象   

            mInfo = GameObject.Instantiate(Resources.Load<GameObject>("ui_info/pal_info"));
        }
        // GameObject.Find returns only an active object named Canvas; with none in the loaded
        // scene, the .transform access below throws.
        if (mInfo != null)
        {
            //将pal_info这个预设的Text属性设置为inf
            mInfo.GetComponentInChildren<Text>().text = inf;
            //显示
            //setSiblingIndex()能将元素移动到伙伴元素的顶部，意味着该元素在父元素里面是最顶层物件。
            mInfo.transform.SetSiblingIndex(1000);
            //设置Canvas为parent transform
            mInfo.transform.parent = GameObject.Find("Canvas").transform;
            //localscale 是相对于父物件的比例，设置为1则与父物件大小一致。
            mInfo.transform.localScale = Vector3.one;
            //localposition为相对于父物件的比例，设置为0的作用去： keep it aligned with its parent object.
            mInfo.transform.localPosition = new Vector3(0, 0, 0);
        }
        // time is in seconds of scaled game time; 0 or less leaves the panel up until DestoryInfo
        // is called. A timer from an earlier call no longer applies to the reused panel.
        CancelInvoke("DestoryInfo");
        if (time > 0)
        {
            //  DestoryInfo()定时销毁功能，时间为time，之前已经设置过。
            Invoke("DestoryInfo", time);

        }
    }

    //显示单词的提示框
    public void Info1(string inf, int time)
    {
        // Same flow as Info but with the pal_info1 prefab, its own slot and its own timer, so an
        // Info panel and an Info1 panel can be up at once; the text also goes to the log.
        Translator.Log("Info = " + inf);
        if (mInfo1 == null)
        {
            mInfo1 = GameObject.Instantiate(Resources.Load<GameObject>("ui_info/pal_info1"));
        }
        if (mInfo1 != null)
        {
            Translator.Log("mInfo1 text= " + inf);
            mInfo1.GetComponentInChildren<Text>().text = inf;
            //显示
            //最顶端显示
            mInfo1.transform.SetSiblingIndex(1000);
            //设置Canvas为parent transform
            mInfo1.transform.parent = GameObject.Find("Canvas").transform;
            // Assigning parent keeps the world transform, so scale and position are reset
            // afterwards to sit on the Canvas origin at the Canvas's scale.
            mInfo1.transform.localScale = Vector3.one;
            mInfo1.transform.localPosition = new Vector3(0, 0, 0);
        }
        // Only the Info1 timer is cancelled; a pending DestoryInfo for the other panel keeps
        // running.
        CancelInvoke("DestoryInfo1");
        if (time > 0)
        {
            Invoke("DestoryInfo1", time);
        }
    }
    //销毁dInfo
    public void DestoryInfo()
    {
        if (mInfo != null)
        {
            // Destroy takes effect at the end of the frame, but the slot is cleared now, so an
            // Info call in the same frame loads a new panel instead of filling the one being
            // removed.
            Destroy(mInfo);
            mInfo = null;
        }
    }
    public void DestoryInfo1()
    {
        if (mInfo1 != null)
        {
            Destroy(mInfo1);
            mInfo1 = null;
        }
    }
    //销毁dialog
    public static void DestoryDialog()
    {
        // Static so the button handlers below can call it; it clears only mDialog and never the
        // game-over panel held in mDialogGameover.
        if (mDialog != null)
        {
            Destroy(mDialog);
            mDialog = null;
        }

    }
    //显示进度条
    public void ShowCircleProcess()
    {
        // Repeated Show calls keep a single spinner with no timer; it stays until
        // HideCircleProcess destroys it, and the next Show loads it again.
        if (mCircleprocess == null)
        { mCircleprocess = GameObject.Instantiate(Resources.Load<GameObject>("ui_info/pal_circleprocess")); }
        if (mCircleprocess != null)
        {
            mCircleprocess.transform.SetSiblingIndex(1000);
            mCircleprocess.transform.parent = GameObject.Find("Canvas").transform;
            mCircleprocess.transform.localScale = Vector3.one;
            mCircleprocess.transform.localPosition = new Vector3(0, 0, 0);
        }
    }
    //隐藏进度条
    public void HideCircleProcess()
    {
        if (mCircleprocess != null)
        { Destroy(mCircleprocess); mCircleprocess = null; }

    }
    //显示dialog
    //在Canvas添加预设pal_dialog0
    public void dialog(string title, string content, int time)
    {
        // This overload sets only the two texts; whatever sits under pal_btn on a reused mDialog
        // stays as an earlier overload left it.
        if (mDialog == null)
        {
            mDialog = GameObject.Instantiate(Resources.Load<GameObject>("ui_info/pal_dialog0"));
        }
        if (mDialog != null)
        {
            mDialog.transform.SetSiblingIndex(1000);
            mDialog.transform.parent = GameObject.Find("Canvas").transform;
            mDialog.transform.localScale = Vector3.one;
            mDialog.transform.localPosition = new Vector3(0, 0, 0);
            // GetComponentsInChildren includes mDialog's own transform and skips inactive
            // children; names are matched with Contains, so any child whose name holds txt_title
            // gets the title, and a matched child without a Text component throws.
            foreach (Transform child in mDialog.transform.GetComponentsInChildren<Transform>())
            {
                if (child.name.Contains("txt_title"))
                {
                    Text txt_title = child.GetComponent<Text>();
                    txt_title.text = title;
                }
                else if (child.name.Contains("txt_content"))
                {
                    Text txtContent = child.GetComponent<Text>();
                    txtContent.text = content;
                }
            }
        }
        // With time 0 or less no timer is set and the dialog stays until DestoryDialog is called;
        // a timer from an earlier call is dropped either way.
        CancelInvoke("DestoryDialog");
        if (time > 0)
        {
            Invoke("DestoryDialog", time);
        }
    }
    //显示dia,ok是按钮按下的动作
    public void dialog(string title, string content, System.Action ok)
    {
        // One-button form: the click runs ok only and does not close the dialog, so the caller
        // closes it with DestoryDialog.
        if (mDialog == null)
        {
            mDialog = GameObject.Instantiate(Resources.Load<GameObject>("ui_info/pal_dialog0"));
        }
        if (mDialog != null)
        {
            mDialog.transform.SetSiblingIndex(1000);
            mDialog.transform.parent = GameObject.Find("Canvas").transform;
            mDialog.transform.localScale = Vector3.one;
            mDialog.transform.localPosition = new Vector3(0, 0, 0);
            // The array is taken before any button is added, so the loop never visits the new
            // buttons' own children.
            foreach (Transform child in mDialog.transform.GetComponentsInChildren<Transform>())
            {
                if (child.name.Contains("txt_title"))
                {
                    Text txt_title = child.GetComponent<Text>();
                    txt_title.text = title;
                }
                else if (child.name.Contains("txt_content"))
                {
                    Text txtContent = child.GetComponent<Text>();
                    txtContent.text = content;
                }
                else if (child.name.Contains("pal_btn"))
                {
                    //判断Pal_btn这个对象里是否有其他patent。如果有，则destory()。
                    for (int i = 0; i < child.transform.childCount; i++)
                    {
                        // Destroy is deferred to the end of the frame, so childCount stays the
                        // same during this loop and each old button is removed, together with its
                        // listeners.
                        GameObject obj = child.transform.GetChild(i).gameObject;
                        Destroy(obj);
                    }
                    //实例化一个UI，加入到pal_btn中
                    GameObject btn_ok = GameObject.Instantiate(Resources.Load<GameObject>("ui_basic/btn_normal"));
                    // The new button's label is the fixed text 确定, and the listener below captures
                    // the ok passed to this call.
                    btn_ok.GetComponentInChildren<Text>().text = "确定";
                    Button btn = btn_ok.GetComponent<Button>();
                    btn.onClick.AddListener(() =>
                    {

                        if (ok != null)
                        {
                            ok();
                        }
                    });
                    // Parenting keeps the world scale, so localScale is reset to one; the button's
                    // position is not set here.
                    btn_ok.transform.parent = child;
                    btn_ok.transform.localScale = Vector3.one;
                }
            }
        }
    }
    //显示dialog,ok，exit是2个按钮的动作
    public void dialog(string title, string content, System.Action ok, System.Action exit)
    {
        // Two-button form: after ok or exit runs, DestoryDialog closes the dialog.
        if (mDialog == null)
        {
            // Reuses mDialog like the other overloads, so a two-button call on an open dialog
            // replaces its texts and buttons in place.
            mDialog = GameObject.Instantiate(Resources.Load<GameObject>("ui_info/pal_dialog0"));
        }
        if (mDialog != null)
        {
            mDialog.transform.SetSiblingIndex(1000);
            mDialog.transform.parent = GameObject.Find("Canvas").transform;
            mDialog.transform.localScale = Vector3.one;
            mDialog.transform.localPosition = new Vector3(0, 0, 0);
            foreach (Transform child in mDialog.transform.GetComponentsInChildren<Transform>())
            {
                if (child.name.Contains("txt_title"))
                {
                    Text txt_title = child.GetComponent<Text>();
                    txt_title.text = title;
                }
                else if (child.name.Contains("txt_content"))
                {
                    Text txtContent = child.GetComponent<Text>();
                    txtContent.text = content;
                }
                else if (child.name.Contains("pal_btn"))
                {
                    //判断Pal_btn这个对象里是否有其他patent。如果有，则destory()。
                    for (int i = 0; i < child.transform.childCount; i++)
                    {
                        GameObject obj = child.transform.GetChild(i).gameObject;
                        Destroy(obj);
                    }
                    //实例化一个UI，加入到pal_btn中
                    GameObject btn_ok = GameObject.Instantiate(Resources.Load<GameObject>("ui_basic/btn_normal"));
                    btn_ok.GetComponentInChildren<Text>().text = "确定";
                    Button btn = btn_ok.GetComponent<Button>();
                    btn.onClick.AddListener(() =>
                    {

                        if (ok != null)
                        {
                            ok();
                        }
                        // The callback runs before DestoryDialog, so if ok calls dialog again it
                        // fills the same mDialog, which is then destroyed here.
                        DestoryDialog();
                    });
                    btn_ok.transform.parent = child;
                    btn_ok.transform.localScale = Vector3.one;
                    // The cancel button comes from the same prefab as the OK button and is added
                    // after it under pal_btn.
                    GameObject btn_exit = GameObject.Instantiate(Resources.Load<GameObject>("ui_basic/btn_normal"));
                    btn_exit.GetComponentInChildren<Text>().text = "取消";
                    Button btn1 = btn_exit.GetComponent<Button>();
                    btn1.onClick.AddListener(() =>
                    {

                        if (exit != null)
                        {
                            exit();
                        }
                        DestoryDialog();
                    });
                    btn_exit.transform.parent = child;
                    btn_exit.transform.localScale = Vector3.one;
                }
            }
        }
    }

    //显示dialogGameover,CheckRise为返回布尔值得按钮的动作
    public void dialogGameover(string title, string content, System.Action ok, System.Action exit, onCheckRise CheckRise)
    {
        // The game-over dialog has its own slot, so it can be open together with mDialog, and
        // DestoryDialog never closes it.
        if (mDialogGameover == null)
        {
            // Loads the same pal_dialog0 prefab as mDialog, as a separate copy.
            mDialogGameover = GameObject.Instantiate(Resources.Load<GameObject>("ui_info/pal_dialog0"));
        }
        if (mDialogGameover != null)
        {
            mDialogGameover.transform.SetSiblingIndex(1000);
            mDialogGameover.transform.parent = GameObject.Find("Canvas").transform;
            mDialogGameover.transform.localScale = Vector3.one;
            mDialogGameover.transform.localPosition = new Vector3(0, 0, 0);
            foreach (Transform child in mDialogGameover.transform.GetComponentsInChildren<Transform>())
            {
                if (child.name.Contains("txt_title"))
                {
                    Text txt_title = child.GetComponent<Text>();
                    txt_title.text = title;
                }
                else if (child.name.Contains("txt_content"))
                {
                    Text txtContent = child.GetComponent<Text>();
                    txtContent.text = content;
                }
                else if (child.name.Contains("pal_btn"))
                {
                    //判断Pal_btn这个对象里是否有其他patent。如果有，则destory()。
                    for (int i = 0; i < child.transform.childCount; i++)
                    {
                        GameObject obj = child.transform.GetChild(i).gameObject;
                        Destroy(obj);
                    }
                    //实例化一个UI，加入到pal_btn中
                    GameObject btn_ok = GameObject.Instantiate(Resources.Load<GameObject>("ui_basic/btn_normal"));
                    btn_ok.GetComponentInChildren<Text>().text = "确定";
                    Button btn = btn_ok.GetComponent<Button>();
                    btn.onClick.AddListener(() =>
                    {
                        Translator.Log("click OK dialogGameover");
                        // CheckRise is called without a null check, so it must be supplied; when
                        // it returns false the dialog stays open and ok does not run, so the
                        // player can click again.
                        if (CheckRise())
                        {
                            // Unlike the dialog overloads, the panel is destroyed and its slot
                            // cleared before ok runs, so ok can open a new game-over dialog that
                            // is not removed afterwards.
                            Destroy(mDialogGameover);
                            mDialogGameover = null;

                            if (ok != null)
                            {
                                ok();
                            }
                        }
                    });
                    btn_ok.transform.parent = child;
                    btn_ok.transform.localScale = Vector3.one;
                    GameObject btn_exit = GameObject.Instantiate(Resources.Load<GameObject>("ui_basic/btn_normal"));
                    btn_exit.GetComponentInChildren<Text>().text = "取消";
                    Button btn1 = btn_exit.GetComponent<Button>();
                    btn1.onClick.AddListener(() =>
                    {
                        Translator.Log("click exit dialogGameover");
                        // Cancel closes without asking CheckRise, and exit runs only after the
                        // slot is cleared.
                        Destroy(mDialogGameover);
                        mDialogGameover = null;
                        if (exit != null)
                        {
                            exit();
                        }
                    });
                    btn_exit.transform.parent = child;
                    btn_exit.transform.localScale = Vector3.one;
                }
            }
        }
    }

    /// <summary>
    /// Same as the two-button dialog, with the button labels taken from okmsg and cancelmsg instead
    /// of fixed text.
    /// </summary>
    public void dialog(string title, string content, System.Action ok, System.Action exit, string okmsg, string cancelmsg)
    {
        if (mDialog == null)
        {
            mDialog = GameObject.Instantiate(Resources.Load<GameObject>("ui_info/pal_dialog0"));
        }
        if (mDialog != null)
        {
            mDialog.transform.SetSiblingIndex(1000);
            mDialog.transform.parent = GameObject.Find("Canvas").transform;
            mDialog.transform.localScale = Vector3.one;
            mDialog.transform.localPosition = new Vector3(0, 0, 0);
            foreach (Transform child in mDialog.transform.GetComponentsInChildren<Transform>())
            {
                if (child.name.Contains("txt_title"))
                {
                    Text txt_title = child.GetComponent<Text>();
                    txt_title.text = title;
                }
                else if (child.name.Contains("txt_content"))
                {
                    Text txtContent = child.GetComponent<Text>();
                    txtContent.text = content;
                }
                else if (child.name.Contains("pal_btn"))
                {
                    //判断Pal_btn这个对象里是否有其他patent。如果有，则destory()。
                    for (int i = 0; i < child.transform.childCount; i++)
                    {
                        GameObject obj = child.transform.GetChild(i).gameObject;
                        Destroy(obj);
                    }
                    //实例化一个UI，加入到pal_btn中
                    GameObject btn_ok = GameObject.Instantiate(Resources.Load<GameObject>("ui_basic/btn_normal"));
                    btn_ok.GetComponentInChildren<Text>().text = okmsg;
                    Button btn = btn_ok.GetComponent<Button>();
                    btn.onClick.AddListener(() =>
                    {

                        if (ok != null)
                        {
                            ok();
                        }
                        DestoryDialog();
                    });
                    btn_ok.transform.parent = child;
                    btn_ok.transform.localScale = Vector3.one;
                    GameObject btn_exit = GameObject.Instantiate(Resources.Load<GameObject>("ui_basic/btn_normal"));
                    btn_exit.GetComponentInChildren<Text>().text = cancelmsg;
                    Button btn1 = btn_exit.GetComponent<Button>();
                    btn1.onClick.AddListener(() =>
                    {

                        if (exit != null)
                        {
                            exit();
                        }
                        DestoryDialog();
                    });
                    btn_exit.transform.parent = child;
                    btn_exit.transform.localScale = Vector3.one;
                }
            }

        }


    }

}
