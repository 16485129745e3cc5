using System.Collections.Generic;
using Data;
using UnityEngine;

/// <summary>
/// Every chapter page in order; a page with no sprites is the coming-soon page.
/// </summary>
public class Chapters : ScriptableObject
{
    public List<Chapter> Data;
}
