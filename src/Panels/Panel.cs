using UnityEngine;

namespace Panels
{
    /// <summary>
    /// Абстрактный класс для панели
    /// </summary>
    public abstract class Panel : MonoBehaviour
    {
    }
}
