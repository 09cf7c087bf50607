using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A trap that slides out of its border, stays for a while, slides back and destroys itself.
/// </summary>
public class Trap : MonoBehaviour
{
    public TrapType type { get; set; }
    public int size { get; set; }
    public Vector2 pos { get; set; }
    public List<string> spawnBorders { get; set; }
    public Vector2 lifeTime;
    public int number { get; set; }
    public GameObject[] traps { get; set; }
    public int direction { get; set; }
    public TrapPosition trapPosition { get; set; }

    //Outline
    [Header("OUTLINE")]
    public Sprite innerSprite;
    public Color innerColor;
    public float innerOffset;
    public float innerScale;

    /// <summary>
    /// Shrinks the inner sprite so it leaves an outline of width innerOffset. With offset 20 and y
    /// scale 100 it is 0.9.
    /// </summary>
    private Vector3 innerScaleSpecial //Inner 枙晞冞秤掀昞彆
    {
        get
        {
            var percentage = innerOffset / transform.localScale.y / 2;
            var scale = 1 - percentage * 2;
            return new Vector3(scale,scale,1);
        }
    }

    private Vector3 innerScaleNormal //Inner 枙晞冞秤贒昞彆
    {
        get
        {
            var scale = innerScale;
            return new Vector3(scale, scale, 1);
        }
    }

    //Animation
    [Header("ANIMATION")]
    public float duration;
    

    // Use this for initialization
    void Start()
    {
        Born(duration);
        Outline(innerSprite, innerColor, innerOffset, true);
    }

    void Outline(Sprite innerSprite, Color innerColor, float width,bool isAnimation)
    {
        //Inner 扢离 / 靡備
        var inner = new GameObject("Inner");
        inner.transform.parent = transform;
        var spr_inner = inner.AddComponent<SpriteRenderer>();
        // Order 2 draws the inner sprite above the trap body.
        spr_inner.sortingOrder = 2;
        inner.transform.rotation = transform.rotation;

        //Position Styles 釴踢
        if (type == TrapType.Move ||
            type == TrapType.None ||
            type == TrapType.Antigravity ||
            type == TrapType.TraversePlus ||
            type == TrapType.Move ||
            type == TrapType.Traverse)
        {
            // Only Move traps pulse their inner sprite, endlessly between normal size and 0.5.
            if (isAnimation && type == TrapType.Move)
            {
                inner.transform.DOScale(new Vector3(0.5f, 0.5f), 2f).SetLoops(-1, LoopType.Yoyo);
            }
            inner.transform.localPosition = Vector3.zero;
            inner.transform.localScale = innerScaleNormal;
        }
        else
        {
            // Moves the inner sprite down by half the outline width in local units, so the reduced
            // border shows on one side.
            inner.transform.localPosition = Vector3.down * (width / transform.localScale.y / 2);
            inner.transform.localScale = innerScaleSpecial;
        }

        SpriteRenderer innerRenderer = inner.GetComponent<SpriteRenderer>();
        innerRenderer.sprite = innerSprite;
        innerRenderer.color = innerColor;
    }

    void Born(float duration)
    {
        float randomlifeTime = Random.Range(lifeTime.x, lifeTime.y);
        // Continuity traps ignore the random life time; each later number leaves sooner by one
        // duration.
        if (trapPosition == TrapPosition.Continuity)
        {
            //釴鎿
            randomlifeTime = lifeTime.x - number * duration;
        }

        //Style Animation
        var seq = DOTween.Sequence();
        float offsetY = transform.localScale.y / 2;

        // Later traps in a set rise more slowly: with duration 0.5, number 2 gives 1.5.
        if (number > 0)
        {
            duration += duration * number;
        }

        // Rises by half its height, which shows half the trap above the border.
        seq.Append(transform.DOLocalMove(transform.localPosition + Vector3.up * offsetY, duration).SetEase(Ease.InOutExpo));
        switch (type)
        {
            case TrapType.Traverse:
                // Traverse and Traverse Plus fly off 3000 units and are destroyed without sinking
                // back.
                seq.Append(transform.DOLocalMove(transform.localPosition + Vector3.up * 3000, 4f));
                seq.Join(transform.DOLocalRotate(Vector3.back * 180, 1f).SetLoops(4, LoopType.Incremental));
                seq.OnComplete(Destroy);
                return;
            case TrapType.TraversePlus:
                seq.Append(transform.DOLocalMove(transform.localPosition + Vector3.up * 3000, 4f));
                seq.Join(transform.DOLocalRotate(Vector3.back * 180, 4f));
                seq.OnComplete(Destroy);
                return;
            case TrapType.Move:
                // Four yoyo loops bring a Move trap back to its start before it sinks.
                seq.Append(transform.DOLocalMove(transform.localPosition + Vector3.up *500, 2f).SetLoops(4,LoopType.Yoyo));
                seq.Join(transform.DOLocalRotate(Vector3.back * 180, 2f));
                break;
            default:
                seq.AppendInterval(randomlifeTime);
                break;
        }
        // Sinks by its full height, ending half a height below where it started.
        seq.Append(transform.DOLocalMove(transform.localPosition + Vector3.down * offsetY * 2, duration).SetEase(Ease.InOutExpo));
        seq.OnComplete(Destroy);
    }

    void Destroy()
    {
        DestroyObject(gameObject);
        // Only the last trap in the array frees the borders, so they stay in use while any of the
        // set remain.
        if (number + 1 == traps.Length)
        {
            foreach (string bor in spawnBorders)
            {
                ScreenBorder.status[bor] = false;
            }
        }
    }


}
