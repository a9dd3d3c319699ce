using System.Collections.Generic;

/// <summary>
/// Singleton holding the loaded ad entity of each slot; a slot's A, B and ungrouped entries are
/// kept under separate keys.
/// </summary>
public class ZXADConfig
{
    private static readonly ZXADConfig singleInstance = new ZXADConfig();
    private Dictionary<string, AdEntity> adCacheMap = new Dictionary<string, AdEntity>();

    private ZXADConfig() { }
    public static ZXADConfig Instance
    {
        get
        {
            return singleInstance;
        }
    }

    /// <summary>
    /// A later entity for the same slot and group replaces the earlier one.
    /// </summary>
    public void SetAdCache(string slotName, AdEntity entity, string group = null)
    {
        adCacheMap[Key(slotName, group)] = entity;
    }

    /// <summary>
    /// Null when nothing is cached for the slot and group.
    /// </summary>
    public AdEntity GetAdCache(string slotName, string group = null)
    {
        AdEntity entity;
        adCacheMap.TryGetValue(Key(slotName, group), out entity);
        return entity;
    }

    public void RemoveAdCache(string slotName, string group = null)
    {
        adCacheMap.Remove(Key(slotName, group));
    }

    /// <summary>
    /// The separator keeps e.g. slot "videoA" apart from slot "video" in group "A".
    /// </summary>
    private static string Key(string slotName, string group)
    {
        return slotName + "|" + group;
    }
}
