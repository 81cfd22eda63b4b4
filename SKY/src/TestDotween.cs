/*
 * On each right click, plays a DOTween punch of this object's position toward _target; a punch
 * still running is first killed and the object put back at the local origin.
 */
using DG.Tweening;
using UnityEngine;

public class TestDotween : MonoBehaviour
{
    public Vector3 _target;
    protected Tweener _moveD;
    public float time = 0.3f;
    public int loop = -1;
    public int vibrato = 10;
    public float elasticity = 1;
    public Ease ease = Ease.Linear;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(1))
        {
            if (_moveD != null && !_moveD.IsComplete())
            {
                // Kill(false) leaves the object wherever the punch stopped, so it is reset to zero
                // by hand before the new punch starts.
                _moveD.Kill(false);
                transform.localPosition = Vector3.zero;
            }
            _moveD = transform.DOPunchPosition(_target, time, vibrato, elasticity);
        }
    }
}
