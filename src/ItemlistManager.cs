using UnityEngine;

/// <summary>
/// Keeps which of the four item list spaces are taken. UIManager fills the first free one, and a
/// used item frees its own space through SpaceUpdate with its tag.
/// </summary>
public class ItemlistManager : MonoBehaviour
{
    public bool space1, space2, space3, space4;

    public void SpaceUpdate(string spaceName)
    {
        if (spaceName == "space1") { space1 = false; }
        else if (spaceName == "space2") { space2 = false; }
        else if (spaceName == "space3") { space3 = false; }
        else if (spaceName == "space4") { space4 = false; }
    }
}
