/*
 * Plays one of three DOTween scale, move or fade sequences on the Text object this is attached to,
 * and destroys the object when the sequence completes. Each start method also schedules Destroy
 * after 5 seconds, so the object is removed even if OnComplete1 never runs.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class TxtdonghuatipsManager : MonoBehaviour
{
    private Text txt;
    float DURATION_FADE = 25f;
    float DURATION_SIZE = 25f;
    float DURATION_POS = 25f;
    // Use this for initialization
    void Start()
    {

    }

    public void startAnimate3()//test1  
    {
        txt = gameObject.GetComponent<Text>();
        Destroy(gameObject, 5f);
        Sequence mSequence = DOTween.Sequence();
        // Both scale tweens are appended, so the sequence scales up to 2.5 over 2 s, then to 1.5
        // over 2 s, and calls OnComplete1 at 4 s.
        Tweener tween1 = transform.DOScale(new Vector3(2.5f, 2.5f, 1f), 2f);
        Tweener tween2 = transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 2f);
        mSequence.Append(tween1);
        mSequence.Append(tween2);

        mSequence.OnComplete(OnComplete1);
    }

    public void startAnimate1()//test2  
    {
        txt = gameObject.GetComponent<Text>();
        Destroy(gameObject, 5f);

        Sequence mSequence = DOTween.Sequence();

        Tweener tween1 = transform.DOScale(new Vector3(1.5f, 1.5f, 1f), 0.5f);//1.5放大   

        Tweener tween2 = transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f);

        // txt must be fetched first because the getter, the setter and the end color all read it.
        // The end color keeps the current RGB and takes alpha to 0 over 4 s.
        Tweener tween30 =
          DOTween.To(
            () => { return txt.color; },  // getter
            (Color x) => { txt.color = x; },  // setter
            new Color(txt.color.r, txt.color.g, txt.color.b, 0),
            4);


        mSequence.Append(tween1);
        mSequence.Append(tween2);
        // Inserted at time 0, the fade runs alongside the 1 s of scaling, so the whole sequence
        // lasts 4 s.
        mSequence.Insert(0.0f, tween30);
        mSequence.OnComplete(OnComplete1);

    }

    public void startAnimate2(bool add)//test3  
    {
        txt = gameObject.GetComponent<Text>();
        Destroy(gameObject, 5f);

        Sequence mSequence = DOTween.Sequence();
        Tweener tween1 = transform.DOScale(new Vector3(1.5f, 1.5f, 1f), 0.5f);//1.5放大   
        Tweener tween2 = transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.5f);
        Tweener tween4 = transform.DOLocalMoveY(transform.localPosition.y + 80, 1f, false);//上移  
        mSequence.Append(tween1);
        mSequence.Append(tween2);
        // The 80-unit rise over 1 s overlaps the two 0.5 s scale steps, so this sequence ends
        // after 1 s. The second scale step changes only the z scale, from 1 to 1.5.
        mSequence.Insert(0, tween4);
        mSequence.OnComplete(OnComplete1);
    }


    void OnCompleteshowFloatTxt()
    {

    }
    void OnComplete1()
    {
        Destroy(gameObject);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
