// Stands in for 2D Toolkit's sprite classes: a sprite keeps the collection and sprite name it is set to.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour { }

public class tk2dBaseSprite : MonoBehaviour
{
    public tk2dSpriteCollectionData collection;
    public string spriteName;

    // A sprite draws through a renderer on its object, which the game reaches with GetComponent<Renderer>().
    void Awake()
    {
        if (GetComponent<Renderer>() == null) gameObject.AddComponent<Renderer>();
    }

    public void SetSprite(tk2dSpriteCollectionData newCollection, string name)
    {
        collection = newCollection;
        spriteName = name;
    }
}

public class tk2dSprite : tk2dBaseSprite { }
