/*
 * Animates a UILabel as a counter. ShowAni attaches this component to the label's GameObject,
 * which shows the final number at once. After the delay, the label counts up from 1 to that
 * number, with a pop-in scale on each step.
 */
using System.Collections;
using UnityEngine;

public class UIAttrAni : MonoBehaviour
{
    private UILabel _lable;
    private float _num;

    public static void ShowAni(UILabel lbl, int num, float delay)
    {
        UIAttrAni u = lbl.gameObject.AddComponent<UIAttrAni>();
        u.SetNum(lbl, num, delay);
    }

    public float numAttr
    {
        get
        {
            return _num;
        }
        set
        {
            _num = value;
            _lable.text = ((int)_num).ToString();
        }
    }

    private void SetNum(UILabel lbl, int num, float delay)
    {
        _lable = lbl;
        numAttr = num;
        StartCoroutine(OnAni(num, delay));
    }

    private IEnumerator OnAni(int num, float delay)
    {
        yield return new WaitForSeconds(delay);
        float ani_time = 0;
        float ani_scale = 0;
        Transform tr = this.transform;
        Vector3 normal_scale = tr.localScale;
        tr.localScale = Vector3.zero;
        // Each step grows the object from zero to its original scale over 0.08 s of scaled time,
        // then waits 0.02 s, so num = 10 takes about a second. If num is 0 or less, the loop is
        // skipped and only the scale is restored.
        for (int i = 1; i <= num; i++)
        {
            numAttr = i;
            this.transform.localScale = Vector3.zero;
            ani_time = ani_scale = 0;
            while (ani_scale < 1)
            {
                ani_time += Time.deltaTime;
                ani_scale = Mathf.Clamp01(ani_time / 0.08f);
                this.transform.localScale = normal_scale * ani_scale;
                yield return null;
            }
            yield return new WaitForSeconds(0.02f);
        }
        this.transform.localScale = normal_scale;
    }
}
