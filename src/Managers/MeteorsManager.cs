/*
 * Runs a set of UI Image meteors inside this RectTransform. Init creates a random number of them
 * from the item prefab and places each one above the area. Run starts a repeating cycle for every
 * meteor: fade in, then fade out while moving down and to the left over the same duration, then
 * move to a new start point and begin again. Init must run before Run, because it fills Items and
 * caches _rectTransform.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Managers
{
    public class MeteorsManager : ContainerManager<Image>
    {
        public int MinMeteorsCount = 3, MaxMeteorsCount = 3;

        private RectTransform _rectTransform;

        private void OnDisable()
        {
            Stop();
        }

        public override void Init()
        {
            base.Init();

            // Cached for its rect size, which sets both the spawn range and the fall distance.
            _rectTransform = this.transform as RectTransform;

            // The integer Random.Range excludes its upper bound, so one is added to reach the
            // maximum; with both set to 3 it always returns 3.
            int meteorsCount = Random.Range(MinMeteorsCount, MaxMeteorsCount + 1);
            for (int i = 0; i < meteorsCount; i++)
            {
                CreateItem();
                // Indexing by i relies on each CreateItem call adding exactly one entry to the end
                // of Items.
                SetRandomPosition(Items[i].transform);
            }
        }

        public void Run()
        {
            ResetMeteors();
        }

        public void Stop()
        {
            // The cycle lives in tween OnComplete callbacks, so DOKill is what breaks the chain. The
            // fall moves the transform, so its tween is killed too.
            foreach (var meteor in Items)
            {
                meteor.StopAllCoroutines();
                meteor.DOKill();
                meteor.transform.DOKill();
            }
        }

        private void ResetMeteors()
        {
            foreach (var meteor in Items)
            {
                meteor.StopAllCoroutines();
                meteor.DOKill();
                meteor.transform.DOKill();
                // Alpha starts at zero, so the first fade-in begins from an invisible meteor.
                meteor.color = new Color(255, 255, 255, 0);
                // The coroutine is started on the manager, not on the meteor, so the
                // StopAllCoroutines call on the meteor above does not affect it.
                StartCoroutine(DoRandomFalling(meteor));
            }
        }

        private void SetRandomPosition(Transform meteorTransform)
        {
            var meteorRectTransform = meteorTransform as RectTransform;

            // x falls between minus the full width and one third of it; for example, a width of
            // 900 gives -900 to 300. y is half the meteor's own height, and z is kept.
            var localPosition = new Vector3(Random.Range(-_rectTransform.rect.width, (_rectTransform.rect.width / 3f)),
                meteorRectTransform.rect.height / 2, meteorRectTransform.localPosition.z);
            meteorTransform.DOLocalMove(localPosition, 0f);
        }

        private IEnumerator DoRandomFalling(Image meteor)
        {
            var timeUntilFalling = Random.Range(0f, 3f);
            meteor.DOFade(Random.Range(0.5f, 1f), timeUntilFalling).OnComplete(() =>
            {
                var fallingDuration = Random.Range(3f, 5f);
                meteor.DOFade(0f, fallingDuration).OnStart(() =>
                {
                    var meteorTransform = meteor.transform;
                    
                    // The divisors lie in [1, 2) and [1, 1.5). The meteor therefore moves left by
                    // half to all of the area's width, and down by two thirds to all of its
                    // height.
                    var x = meteorTransform.localPosition.x - (_rectTransform.rect.width / Random.Range(1f, 2f));
                    var y = meteorTransform.localPosition.y - (_rectTransform.rect.height / Random.Range(1f, 1.5f));
                    var localPosition = new Vector3(x, y, meteorTransform.localPosition.z);
                    
                    meteorTransform.DOLocalMove(localPosition, fallingDuration);
                }).OnComplete(() =>
                {
                    // Only a meteor whose fade has reached zero is moved back to a fresh start
                    // point before the next cycle.
                    if (meteor.color.a <= 0f)
                    {
                        SetRandomPosition(meteor.transform);
                    }

                    StartCoroutine(DoRandomFalling(meteor));
                });
            });

            yield return null;
        }
    }
}
