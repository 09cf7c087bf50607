// Stand-in for DOTween Pro's DOTweenAnimation component: one tween of its object, set up by the
// example through `create`, kept after it completes so it can be played, paused and rewound.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public Func<GameObject, Tween> create;
        private Tween tween;

        public bool isPlaying
        {
            get { return tween != null && tween.owner == (object)this && tween.playing; }
        }

        // Made on first need, and again when DOTween.Clear killed it (or this is a copy).
        private Tween Made()
        {
            if ((tween == null || tween.killed || tween.owner != (object)this) && create != null)
            {
                tween = create(gameObject);
                tween.owner = this;
                tween.autoKill = false;
                tween.playing = false;
            }
            return tween;
        }

        public void DOPlay()
        {
            Made()?.Play();
        }

        public void DOPlayById(string id)
        {
            foreach (DOTweenAnimation a in GetComponentsInChildren<DOTweenAnimation>())
            {
                if (a.gameObject == gameObject && a.id == id)
                {
                    a.DOPlay();
                }
            }
        }

        public void DOPause()
        {
            Made()?.Pause();
        }

        public void DORewind()
        {
            Made()?.Rewind();
        }

        public void DORestart(bool resetValuesInitialization = true)
        {
            Made()?.Restart();
        }
    }
}
