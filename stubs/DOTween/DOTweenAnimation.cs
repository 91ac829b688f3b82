// Stand-in for DOTween Pro's DOTweenAnimation component: not DOTween's code. Its tween is set up in Unity's editor
// and is not rebuilt here; the component only records that it was played.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>Stand-in observation point: how many times DOPlay/DOPlayForward were called.</summary>
        public int playCount { get; private set; }

        public void DOPlay()
        {
            playCount++;
        }

        /// <summary>
        /// This only counts the call; DOTween Pro plays the set-up tween forward.
        /// </summary>
        public void DOPlayForward()
        {
            playCount++;
        }
    }
}
