/*
 * Replays this object's DOTween animation, without re-reading its start and end values, whenever a
 * 2D or 3D collision with it begins.
 */
using UnityEngine;
using DG.Tweening;

public class Nook : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D coll)
    {
        GetComponent<DOTweenAnimation>().DORestart(resetValuesInitialization: false);
    }


    private void OnCollisionEnter(Collision coll)
    {
        GetComponent<DOTweenAnimation>().DORestart(resetValuesInitialization: false);
    }
}
