/*
 * Moves the player marker on the minimap by scaling a relative position by half the minimap's
 * size. It colours the marker with the avatar colour at Start and whenever
 * GameManager.onUpdateAvatar fires while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinimapController : MonoBehaviour
{
    public Image player;

    private RectTransform rectTransform;
    private RectTransform playerRectTransform;

    private Vector2 mapSize;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        // Half the size delta. With a width of 200, a relative x of 0.5 gives an anchored x of 50.
        mapSize = rectTransform.sizeDelta / 2;
        playerRectTransform = player.gameObject.GetComponent<RectTransform>();
    }

    private void Start()
    {
        OnUpdateAvatar();
    }

    public void AssignPlayerRelativePosition(Vector2 playerRelativePosition)
    {
        playerRectTransform.anchoredPosition = Vector2.Scale(mapSize, playerRelativePosition);
    }

    public void OnUpdateAvatar()
    {
        player.color = Singleton<GameManager>.Instance.model.color.ColorForType();
    }

    private void OnEnable()
    {
        GameManager.onUpdateAvatar += OnUpdateAvatar;
    }

    private void OnDisable()
    {
        GameManager.onUpdateAvatar -= OnUpdateAvatar;
    }
}
