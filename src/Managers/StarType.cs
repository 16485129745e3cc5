namespace Managers
{
    /// <summary>
    /// The sizes of a star, one per star prefab of StarsManager.
    /// </summary>
    public enum StarType
    {
        Big,
        Mid,
        Small
    }
}
