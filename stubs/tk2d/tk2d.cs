// Stand-in for the 2D Toolkit (tk2d) plug-in: sprites, text meshes and sprite collections as plain
// components that keep their colour, sprite id and collection.
using System.Collections.Generic;
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour {
    public Color color { get; set; } = Color.white;
    public tk2dSpriteCollectionData Collection { get; set; }
    public int spriteId { get; set; }
    public Vector3 scale { get; set; } = Vector3.one;

    public void SetSprite(int newSpriteId) {
        spriteId = newSpriteId;
    }

    public int GetSpriteIdByName(string name) {
        return Collection != null ? Collection.GetSpriteIdByName(name) : -1;
    }

    /// <summary>The sprite's size in local units: its texture region times its scale.</summary>
    public Bounds GetBounds() {
        Vector2 size = Collection != null && spriteId >= 0 && spriteId < Collection.spriteSizes.Count ? Collection.spriteSizes[spriteId] : Vector2.zero;
        return new Bounds(Vector3.zero, Vector3.Scale(size, scale));
    }
}

public class tk2dSprite : tk2dBaseSprite {
    /// <summary>Makes a sprite object whose collection holds one sprite cut from the texture.</summary>
    public static GameObject CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor) {
        var go = new GameObject("Sprite");
        tk2dSprite sprite = go.AddComponent<tk2dSprite>();
        var data = new tk2dSpriteCollectionData();
        data.name = "RuntimeSpriteCollection";
        data.textures.Add(texture);
        data.spriteNames.Add(texture.name ?? "sprite");
        data.spriteSizes.Add(new Vector2(region.width * size.pixelSize, region.height * size.pixelSize));
        data.anchors.Add(anchor);
        sprite.Collection = data;
        return go;
    }
}

public class tk2dTiledSprite : tk2dBaseSprite {
    public Vector2 dimensions { get; set; }

    public void ForceBuild() {
    }
}

public class tk2dTextMesh : MonoBehaviour {
    public Color color { get; set; } = Color.white;
    public string text { get; set; }

    /// <summary>Counts the commits, the only visible effect of rebuilding the mesh.</summary>
    public int CommitCount { get; private set; }

    public void Commit() {
        CommitCount++;
    }
}

public class tk2dSpriteCollection : MonoBehaviour {
}

public class tk2dSpriteCollectionData : Object {
    public readonly List<string> spriteNames = new List<string>();
    public readonly List<Vector2> spriteSizes = new List<Vector2>();
    public readonly List<Vector2> anchors = new List<Vector2>();
    public readonly List<Texture> textures = new List<Texture>();

    /// <summary>-1 for a name the collection does not hold.</summary>
    public int GetSpriteIdByName(string name) {
        return spriteNames.IndexOf(name);
    }
}

public class tk2dSpriteCollectionSize {
    /// <summary>World units per texture pixel.</summary>
    public float pixelSize;

    public static tk2dSpriteCollectionSize ForTk2dCamera() {
        return new tk2dSpriteCollectionSize { pixelSize = 1f };
    }

    public static tk2dSpriteCollectionSize Explicit(float orthoSize, float targetHeight) {
        return new tk2dSpriteCollectionSize { pixelSize = 2f * orthoSize / targetHeight };
    }
}

public static class tk2dSystem {
    public static string CurrentPlatform { get; set; }
}
