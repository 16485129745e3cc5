/*
 * Base for components that spawn copies of ItemPrefab as their children and track them in Items.
 * Awake calls Init, which by default calls Clear. Clear stops coroutines and tweens on the tracked
 * items, destroys every child whether tracked or not, and empties the list.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
// ReSharper disable UnusedMember.Global

namespace Managers
{
    public abstract class ContainerManager<T> : MonoBehaviour where T : MonoBehaviour
    {
        public T ItemPrefab;

        protected readonly List<T> Items = new List<T>();

        protected void Awake()
        {
            Init();
        }

        public virtual void Init()
        {
            Clear();
        }

        public virtual void Clear()
        {
            foreach (var item in Items)
            {
                item.StopAllCoroutines();
                item.DOKill();
            }

            for (var i = 0; i < transform.childCount; ++i)
            {
                // Destroy takes effect at the end of the frame, so childCount stays the same while
                // the loop runs.
                Destroy(transform.GetChild(i).gameObject);
            }

            Items.Clear();
        }

        protected T CreateItem()
        {
            var item = Instantiate(ItemPrefab, transform);
            Items.Add(item);

            return item;
        }
    }
}
