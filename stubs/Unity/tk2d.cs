// Stand-in for 2D Toolkit's sprite classes: only the members the game's scripts call. Nothing is drawn.
using UnityEngine;

public class tk2dSpriteDefinition
{
    public Vector3[] untrimmedBoundsData;
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public Texture[] textures;
    public tk2dSpriteDefinition[] spriteDefinitions;
}

public class tk2dBaseSprite : MonoBehaviour
{
    public tk2dSpriteCollectionData Collection;
    public int spriteId;
    public Vector3 scale = Vector3.one;

    public tk2dSpriteDefinition CurrentSprite => Collection.spriteDefinitions[spriteId];
}
