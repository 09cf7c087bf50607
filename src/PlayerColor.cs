using UnityEngine;
using DG.Tweening;

/// <summary>
/// Tints the player and its odometer by screen half: above y 960 blue, below red.
/// </summary>
public class PlayerColor : MonoBehaviour {

    public TextMesh odometerTarget;
    private SpriteRenderer spriteRenderer;
    private bool isChangeSide;
    private Color32 red;
    private Color32 blue;

    //Gizmos
    private LineRenderer linerenderer;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        linerenderer = GetComponentInChildren<LineRenderer>();
        isChangeSide = false;
        red = new Color32(187, 0, 85, 255);
        blue = new Color32(85, 0, 187, 255);
    }
	
	void Update()
    {
        // isChangeSide makes each switch fire once per crossing; without it a new half-second
        // tween would start every frame. At exactly 960 neither branch runs.
        if (transform.position.y > 960 && !isChangeSide)
        {
            isChangeSide = true;
            spriteRenderer.DOColor(blue, 0.5f);
            DOTween.To(() => odometerTarget.color, x => odometerTarget.color = x, blue, 0.5f);
            //訽眻線條隱藏
            var color = new Color32(blue.r, blue.g, blue.b, 0);
            linerenderer.startColor = color;
            linerenderer.endColor = color;
            for (int i = 0; i < linerenderer.positionCount; i++)
            {
                linerenderer.SetPosition(i, Vector3.zero);
            }
        }
        else if(transform.position.y < 960  && isChangeSide)
        {
            isChangeSide = false;
            spriteRenderer.DOColor(red, 0.5f);
            DOTween.To(() => odometerTarget.color, x => odometerTarget.color = x, red, 0.5f);
            //訽眻線條隱藏
            var color = new Color32(red.r, red.g, red.b, 0);
            linerenderer.startColor = color;
            linerenderer.endColor = color;
            for (int i = 0; i < linerenderer.positionCount; i++)
            {
                linerenderer.SetPosition(i, Vector3.zero);
            }
        }
    }
}
