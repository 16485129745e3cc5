using Controllers.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace Controllers.Cells
{
    /// <summary>
    /// One avatar of the profile creation dialog; selecting it makes it the profile's avatar.
    /// </summary>
    public class AvatarCell : MonoBehaviour
    {
        public Image AvatarImage;

        private RankingProfileCreationDialogController Dialog =>
            GetComponentInParent<RankingProfileCreationDialogController>();

        private void ScrollCellIndex(int index)
        {
            AvatarImage.sprite = Dialog.LeaderboardController.Assets.AvatarSprites[index];
        }

        public void Select()
        {
            Dialog.SelectedAvatarImage.sprite = AvatarImage.sprite;
        }
    }
}
