#region

using DataTransfer;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

public class SpawnPoint : MonoBehaviour
{
    public CustomItemType type;

    // Use this for initialization
    private void Start()
    {
        if (GetComponent<SpriteRenderer>())
        {
            Destroy(GetComponent<SpriteRenderer>());
        }
    }


    // Update is called once per frame
    private void Update()
    {
    }
}
