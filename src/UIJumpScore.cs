using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIJumpScore : MonoBehaviour
{
    public Text target;
    string[] commentLibrary;

    private void Start()
    {
        commentLibrary = new string[] { "AMBITIOUS", "INCREDIBLE", "MAKE ME CRAZY" };
    }

    /// <summary>
    /// Shows a comment for the distance of the last jump, then shakes it and fades it out.
    /// </summary>
    public void JumpScore()
    {
        string output = string.Empty;
        float score = Player.movedDistancePerJump;
        // Later checks override earlier ones: over 300 is AMBITIOUS, over 1100 INCREDIBLE, over 1850
        // MAKE ME CRAZY, and up to 300 shows no text.
        if (score > 300)
        {
            output = commentLibrary[0];
        }
        if (score > 1100)
        {
            output = commentLibrary[1];
        }
        if (score > 1850)
        {
            output = commentLibrary[2];
        }
        target.text = output;

        Sequence seq = DOTween.Sequence();
        seq.Append(target.DOFade(1, 0.2f));
        seq.Join(target.transform.DOShakePosition(1f, 20, 10, 90, false));
        seq.Append(target.DOFade(0, 0.2f));
    }
}
