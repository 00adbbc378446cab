/*
 * Caches skin sprites by their Resources path, so each path is loaded once.
 */
using System.Collections.Generic;
using UnityEngine;

public class DynamicUISpriteManager
{
    public static DynamicUISpriteManager Instance
    {
        get { return Singletion<DynamicUISpriteManager>.Instance; }
    }

    private Dictionary<string, Sprite> spriteDic = new Dictionary<string, Sprite>();

    // 皮肤 _skin 下名为 _name 的图片
    public Sprite BaseNameAndTypeGetSprite(string _skin, string _name)
    {
        string path = string.Format("Skin/{0}/{1}", _skin, _name);
        // Skin "0" and name "Num_08" give Skin/0/Num_08. A missing sprite is cached as null and
        // returns null on every later call.
        if (!spriteDic.ContainsKey(path))
            spriteDic.Add(path, Resources.Load<Sprite>(path));
        return spriteDic[path];
    }
}
