using UnityEngine;

/// <summary>
/// The game end screen: once the tower's health is gone, it shows its panel and stops the game's
/// time.
/// </summary>
public class GameEndScr : MonoBehaviour
{
    public static bool hpEmpty;
    public GameObject endPanel;

    void Start()
    {
        // The flag is static and outlives the scene, so a new game clears it.
        hpEmpty = false;
    }

    void Update()
    {
        if (hpEmpty)
        {
            endPanel.SetActive(true);
            Time.timeScale = 0f;
        }
    }
}
