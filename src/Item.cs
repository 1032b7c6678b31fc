using DG.Tweening;
using UnityEngine;

/// <summary>
/// A collectible: a lost-and-found item is carried, out of sight, until delivered; a pick-up item
/// pays the farmer who steps onto its tile.
/// </summary>
public class Item : MonoBehaviour {
    private const float FLY_TIME = 0.5f;

    [SerializeField]
    private ItemType _type;
    [SerializeField]
    private ItemCollectionMethod _collectionMethod;

    public ItemType Type { get { return _type; } }
    public ItemCollectionMethod CollectionMethod { get { return _collectionMethod; } }

    public void Collect(Farmer farmer) {
        switch (_collectionMethod) {
            case ItemCollectionMethod.LostAndFound:
                transform.DOMove(farmer.Position, FLY_TIME).OnComplete(() => {
                    transform.parent = farmer.transform;
                    gameObject.SetActive(false);
                });
                break;
            case ItemCollectionMethod.PickUp:
                farmer.Collect(Type);
                farmer.Tile.Item = null;
                transform.DOMove(farmer.Position + new Vector3(0f, 2f, 0f), FLY_TIME).OnComplete(() => Destroy(gameObject));
                break;
        }
    }

    /// <summary>
    /// Shows the item over the farmer, raised by its index so several don't overlap, then flies it
    /// off.
    /// </summary>
    public void Deliver(Farmer farmer, int index) {
        gameObject.SetActive(true);
        transform.position = farmer.Position + new Vector3(0f, 2f + index, 0f);
        transform.DOMove(transform.position + new Vector3(0f, 3f, 0f), 1f).OnComplete(() => Destroy(gameObject));
    }
}
