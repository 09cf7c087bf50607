using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// Runs the inspector's OnStart events and can run an endless shadow wobble.
/// </summary>
public class UIEffects : MonoBehaviour {

    //----Dynamic Shadow----
    [Header("Dynamic Shadow")]
    public Shadow targetShadow;
    public Vector2 duration;
    public Vector2 effectDistanceX;
    public Vector2 effectDistanceY;

    //----Events----
    [Header("Events")]
    public UnityEvent OnStart;

    // Use this for initialization
    void Start()
    {
        OnStart.Invoke();
    }

    //----Dynamic Shadow----
    public void DynamicShadow()
    {
        float randomDistanceX = Random.Range(effectDistanceX.x, effectDistanceX.y);
        float randomDistanceY = Random.Range(effectDistanceY.x, effectDistanceY.y);
        float randomDuration = Random.Range(duration.x, duration.y);

        // Goes to a random offset and back, then calls itself with fresh random values, so the
        // effect never ends on its own.
        DOTween.To(() => targetShadow.effectDistance, x => targetShadow.effectDistance = x,
                   new Vector2(randomDistanceX, randomDistanceY), randomDuration).SetLoops(2, LoopType.Yoyo)
                    .OnComplete(() => DynamicShadow());
    }
}
