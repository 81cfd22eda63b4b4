/*
 * Typewriter effect for a UILabel. ShowText tweens textIndex with HOTween, the setter reveals that
 * many leading characters, and the camera shakes when the tween ends.
 */
using Holoville.HOTween;
using SKY;
using UnityEngine;


[RequireComponent(typeof(UILabel))]
public class UILabelAdd : MonoBehaviour
{
    private int _textIndexPos = -1;
    private UILabel _label;
    private float _textIndex;
    private string _text;

    void Awake()
    {
        _label = GetComponent<UILabel>();
    }

    public float textIndex
    {
        get
        {
            return _textIndex;
        }
        set
        {
            _textIndex = value;
            // Updates only when the value differs from its clamped, truncated integer. That is why
            // ShowText tweens to Length + 0.5: "abc" ends at 3.5, which becomes 3 and shows the
            // full text.
            int i = (int)Mathf.Clamp(_textIndex, 0, _text.Length);
            if (i != _textIndex)
            {
                _textIndexPos = i;
                _label.text = _text.Substring(0, _textIndexPos);
            }
        }
    }

    public void ShowText(string text, float delay = 0.5f, float aniTime = 1)
    {
        _text = text;
        if (aniTime > 0)
        {
            textIndex = 0f;
            // Setting textIndex to 0 leaves the label untouched, since 0 equals its truncation, so
            // the label is cleared here.
            _label.text = string.Empty;
            HOTween.To(this, aniTime, new TweenParms().Prop("textIndex", _text.Length + 0.5f).Delay(delay).OnComplete(() =>
            {
                Scene.I().CameraSnake(0.5f, 0.5f, false);
            }));
        }
        else
        {
            _label.text = text;
        }
    }
}
