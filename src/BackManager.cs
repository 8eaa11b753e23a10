using UnityEngine;

public partial class BackManager : MonoBehaviour
{
    public GameObject confirmPanel;
    private bool isReady = true;
    private float readyTime;

    // Start is called before the first frame update
    void Start()
    {
        confirmPanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey stays true every frame the key is held, so isReady plus the 0.5 s wait keeps
        // one press from toggling the panel repeatedly. The wait is on unscaled time, as the
        // panel pauses the game.
        if (!isReady && Time.unscaledTime >= readyTime)
        {
            GetReady();
        }
        if (Input.GetKey(KeyCode.Escape) && isReady)
        {
            if (confirmPanel.activeSelf) {
                Hide();
            }
            else
            {
                Show();
            }
            isReady = false;
            readyTime = Time.unscaledTime + 0.5f;
        }
    }

    private void GetReady()
    {
        isReady = true;
    }

    public void Show()
    {
        confirmPanel.SetActive(true);
        // The panel pauses the game, and Hide always sets timeScale back to 1, not to any earlier
        // value.
        Time.timeScale = 0;
    }

    public void Hide()
    {
        confirmPanel.SetActive(false);
        Time.timeScale = 1;
    }

    public void OpenUrl(string url)
    {
        AndroidModel.AdNopLinker(url);
    }

    public void OpenUrl()
    {
        AndroidModel.AdNopLinker("https://play.google.com/store/apps/developer?id=BelneTix");
    }
}
