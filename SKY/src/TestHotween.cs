/*
 * On each left click, tweens this object with HOTween to the clicked world point flattened to z 0,
 * using time and the chosen ease; an unfinished tween is killed first so two never move it at
 * once.
 */
using Holoville.HOTween;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;

public class TestHotween : MonoBehaviour
{
	public float time;
	public EaseType easeType;
	public bool isBaseSpeed;
    protected Tweener _move;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (_move != null && !_move.isComplete)
            {
                _move.Kill();
            }
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pos.z = 0;

            _move = HOTween.To(
                transform,
                time,
				new TweenParms().Prop("position", pos).Ease(easeType).SpeedBased(isBaseSpeed));
        }
    }
}
