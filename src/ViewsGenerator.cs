/*
 * Spawns pooled copies of the prefabs named by the ViewGeneratorConfig components on its own
 * object, at random offsets around itself and after random delays. It works from LateUpdate only
 * while enabled; Start and Stop toggle that, and it begins stopped. Each new copy gets a
 * RecycleDistanceItem set with recycleDistance, Greater comparison and Deactive recycling against
 * the player, and an inactive copy counts as free in the pool. When a player becomes ready, every
 * pooled copy is pointed at that player.
 */
using FluffyUnderware.Curvy;
using UnityEngine;

public class ViewsGenerator : MonoBehaviour, ItemPool<GameObject>.IsItemAvailable
{
    ViewGeneratorConfig[] viewsPrefabs;
    ItemPool<GameObject> viewsPool;

    CurvySplineSegment lastCurvyPoint;
    
    Vector3 lastViewPosition;

    [SerializeField]
    private float recycleDistance = 240;

    float generateViewTimer = 0;
    /// <summary>
    /// The first spawn comes after one second of enabled time.
    /// </summary>
    float nextGenerateTimeInterval = 1;

    void Awake()
    {
        viewsPrefabs = GetComponents<ViewGeneratorConfig>();
    }
    
    void Start()
    {
        // One item list per config, using the same index the configs use below.
        viewsPool = new ItemPool<GameObject>(viewsPrefabs.Length, 10, this);

        GameController.Instance.onPlayerReady += OnPlayerReady;

        // Stays stopped until StartGenerateViews is called.
        StopGenerateViews();
    }

    public bool IsItemAvailable(GameObject item)
    {
        return !item.activeSelf;
    }

    public void StartGenerateViews()
    {
        enabled = true;
    }

    public void StopGenerateViews()
    {
        enabled = false;
    }

    void GenerateView()
    {
        generateViewTimer += Time.deltaTime;

        if (generateViewTimer >= nextGenerateTimeInterval)
        {
            var index = this.RandomRange(0, viewsPrefabs.Length);
            var viewPrefab = viewsPrefabs[index];
            var newViewPosition = transform.position;

            newViewPosition.x += this.RandomRange(viewPrefab.positionAdditionStart.x, viewPrefab.positionAdditionEnd.x);
            newViewPosition.y += this.RandomRange(viewPrefab.positionAdditionStart.y, viewPrefab.positionAdditionEnd.y);
            newViewPosition.z += this.RandomRange(viewPrefab.positionAdditionStart.z, viewPrefab.positionAdditionEnd.z);

            // Too close to the previous piece: this frame is skipped with the timer kept, so a new
            // position is tried next frame.
            if (Vector3.Distance(newViewPosition, lastViewPosition) < viewPrefab.minViewDistance)
            {
                return;
            }

            generateViewTimer = 0;
            // The next delay comes from the range of the config just used.
            nextGenerateTimeInterval = this.RandomRange(viewPrefab.generateTimeInterval.start, viewPrefab.generateTimeInterval.end);
            
            var newView = viewsPool.GetAvailableItem(index);

            // No inactive copy of this prefab exists, so a new one is made and added to the pool.
            if (newView == null)
            {
                newView = Instantiate(viewPrefab.prefab);
                viewsPool.PushNewItemInstance(index, newView);

                RecycleDistanceItem dItem = newView.GetComponent<RecycleDistanceItem>();
                if (dItem == null)
                {
                    dItem = newView.AddComponent<RecycleDistanceItem>();
                }

                dItem.checkInterval = 1f;
                dItem.recycleDistance = recycleDistance;
                dItem.distanceCompare = RecycleDistanceItem.DistanceCompare.Greater;
                dItem.recycleType = RecycleDistanceItem.RecycleType.Deactive;

                // Without a player yet, OnPlayerReady sets the reference later.
                if (GameController.Instance.player != null)
                {
                    dItem.theObject = GameController.Instance.player.transform;
                }
            }

            // Activated before the broadcast, since Unity sends no messages to inactive objects.
            newView.SetActive(true);
            newView.BroadcastMessage("OnReset", SendMessageOptions.DontRequireReceiver);
            newView.transform.position = newViewPosition;

            // Offsets are rotated around the generator by its y angle, so the ranges follow the
            // road direction; a reused piece first drops the turn of its last use.
            newView.transform.eulerAngles = viewPrefab.prefab.transform.eulerAngles;
            newView.transform.RotateAround(transform.position, Vector3.up, transform.eulerAngles.y);

            // Remembered for the spacing check of the next spawn.
            lastViewPosition = newViewPosition;
        }
    }

    private void OnPlayerReady(GameController sender, PlayerBase player)
    {
        foreach (var list in viewsPool.Items)
        {
            foreach (var item in list)
            {
                RecycleDistanceItem dItem = item.GetComponent<RecycleDistanceItem>();
                if (dItem != null)
                {
                    dItem.theObject = player.transform;
                }
            }
        }
    }

    void LateUpdate()
    {
        GenerateView();
    }
}
