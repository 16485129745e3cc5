/*
 * Runs a twinkling star field of UI Images inside this RectTransform. Before each CreateItem call,
 * Init sets ItemPrefab to one of three star prefabs, then scatters the new star. Run gives every
 * star a repeating fade toward an alpha of 0 or 1. A star that ends invisible jumps to a new
 * random spot before its next fade. Stop and OnDisable kill the fade tweens.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Managers
{
    public class StarsManager : ContainerManager<Image>
    {
        public Image BigStar;
        public Image MidStar;
        public Image SmallStar;
        public int MinStarsCount = 30;
        public int MaxStarsCount = 40;

        private RectTransform _rectTransform;

        private void OnDisable()
        {
            Stop();
        }

        public override void Init()
        {
            base.Init();
            _rectTransform = this.transform as RectTransform;

            // The upper bound is exclusive, so one is added: this creates 30 to 40 stars.
            int starsCount = Random.Range(MinStarsCount, MaxStarsCount + 1);
            for (int i = 0; i < starsCount; i++)
            {
                // This must run before CreateItem, because it chooses which prefab CreateItem will
                // copy.
                RandomStarSize();
                CreateItem();
                SetRandomPosition(Items[i].transform);
            }
        }

        public void Run()
        {
            ResetStars();
        }

        public void Stop()
        {
            foreach (var star in Items)
            {
                star.StopAllCoroutines();
                star.DOKill();
            }
        }

        private void ResetStars()
        {
            foreach (var star in Items)
            {
                star.StopAllCoroutines();
                star.DOKill();
                // Alpha starts at zero, so stars fade in from invisible.
                star.color = new Color(255, 255, 255, 0);
                StartCoroutine(DoRandomFade(star));
            }
        }

        private void RandomStarSize()
        {
            // The integer range gives 0, 1 or 2. ItemPrefab stays as it was if the cast value
            // matches none of the cases.
            var starType = (StarType) Random.Range(0, 3);
            switch (starType)
            {
                case StarType.Big:
                    ItemPrefab = BigStar;
                    break;
                case StarType.Mid:
                    ItemPrefab = MidStar;
                    break;
                case StarType.Small:
                    ItemPrefab = SmallStar;
                    break;
            }
        }

        private void SetRandomPosition(Transform starTransform)
        {
            // Both coordinates lie between minus the full size and 0. With a 1080 by 1920 rect,
            // for example, x falls in [-1080, 0) and y in [-1920, 0).
            starTransform.localPosition = new Vector3(
                Random.Range(-_rectTransform.rect.width, 0),
                Random.Range(-_rectTransform.rect.height, 0),
                starTransform.localPosition.z);
        }

        private IEnumerator DoRandomFade(Image star)
        {
            // Rounding the random value makes the target alpha either 0 or 1, so each fade either
            // hides or fully shows the star, over 3 to 7 seconds.
            var fadeValue = Mathf.Round(Random.Range(0f, 1f));
            star.DOFade(fadeValue, Random.Range(3f, 7f))
                .OnComplete(() =>
                {
                    // Only a star that has just faded out is moved, so the jump is never seen.
                    if (star.color.a <= 0f)
                    {
                        SetRandomPosition(star.transform);
                    }

                    StartCoroutine(DoRandomFade(star));
                })
                .WaitForElapsedLoops(Random.Range(10, 100));
            yield return null;
        }
    }
}
