/*
 * Loads assets by path from Unity's Resources folders, adding a folder prefix for each asset type:
 * Prefabs (with popups under Prefabs/Popups), Textures, Materials, Fonts and SoundEffects. A load
 * that finds nothing returns null.
 */
using UnityEngine;

/*
 * Use this class as your interface to gain access to Game assets.
 * */
static class ResourcesManager
{
    public static GameObject GetPrefab(string Path)
    {
        return Resources.Load<GameObject>("Prefabs/" + Path);
    }

    public static GameObject InstantiateFromPrefab(string Path)
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/" + Path);
        // A missing prefab returns null instead of being passed to Instantiate.
        if (prefab == null) { return null; }

        return GameObject.Instantiate(prefab);
    }

    public static GameObject GetPopup(string Name)
    {
        return GetPrefab("Popups/" + Name);
    }

    public static AudioClip GetInsrumentNote(Instrument Instrument, string Note)
    {
        // Notes load from a folder named after the instrument value plus "Notes"; for example,
        // note "C" of instrument X resolves to "XNotes/C".
        return GetAudioClip(Instrument.ToString() + "Notes/" + Note);
    }

    public static Material GetMaterial(string Path)
    {
        return Resources.Load<Material>("Materials/" + Path);
    }

    public static Sprite GetSprite(string Path)
    {
        return Resources.Load<Sprite>("Textures/" + Path);
    }

    public static AudioClip GetSoundEffectClip(string Path)
    {
        return GetAudioClip("SoundEffects/" + Path);
    }

    private static AudioClip GetAudioClip(string Path)
    {
        return Resources.Load<AudioClip>(Path);
    }

    public static Font GetFont(string Path)
    {
        return Resources.Load<Font>("Fonts/" + Path);
    }
}
