using UnityEngine;

namespace PrefabsItems
{
    /// <summary>
    /// Класс для префаба пустой клетки буквы
    /// </summary>
    public class VacantCharTile : MonoBehaviour
    {
        /// <summary>
        /// Заполненый префаб буквы
        /// </summary>
        public CharTile CharTile;
    }
}
