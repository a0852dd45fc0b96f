using UnityEngine;

/// <summary>
/// Hands out its inactive children for reuse, or new copies of the prefab when none is free.
/// </summary>
public class PoolComponent : MonoBehaviour
{
    [SerializeField]
    private GameObject Prefab;

    public GameObject GetPooledObject()
    {
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
            {
                child.gameObject.SetActive(true);
                return child.gameObject;
            }
        }
        GameObject pooledObject = Instantiate(Prefab);
        pooledObject.transform.SetParent(transform, false);
        pooledObject.SetActive(true);
        return pooledObject;
    }
}
