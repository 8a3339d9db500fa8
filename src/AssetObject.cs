/*
 * Serializable holder for a resource path plus a protected object field; IsValid rejects only an
 * empty path.
 */
using UnityEngine;

[System.Serializable]
public class AssetObject {
    public string ResourcePath;
    protected Object m_loadedObject = null;

    public bool IsValid() {
        return (this.ResourcePath != string.Empty);
    }
}
