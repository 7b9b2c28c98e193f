// Stand-in for DOTween (DG.Tweening): the two tweens the game starts, advanced with the frames
// and Time.timeScale. Not part of the game.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
    internal class Tweens {
        internal static List<Tweens> running = new List<Tweens>();
        private Component target;
        private float duration, elapsed;
        private Action<float> apply;

        internal static void Start(Component target, float duration, Action<float> apply) =>
            running.Add(new Tweens { target = target, duration = duration, apply = apply });

        internal static void Advance(float dt) {
            foreach (var t in running.ToArray()) {
                t.elapsed += dt;
                float done = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                if (t.target.gameObject.destroyed) done = 1;
                else t.apply(done);
                if (done >= 1) running.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions {
        /// <summary>Types endValue out over duration seconds.</summary>
        public static void DOText(this Text target, string endValue, float duration) =>
            Tweens.Start(target, duration, done => target.text = endValue.Substring(0, (int)Math.Round(endValue.Length * done)));

        /// <summary>Moves the local x to endValue over duration seconds.</summary>
        public static void DOLocalMoveX(this Transform target, float endValue, float duration) {
            float from = target.localPosition.x;
            Tweens.Start(target, duration, done => target.localPosition.x = from + (endValue - from) * done);
        }
    }
}
