using UnityEngine;

/// <summary>
/// The level's controller, on the object tagged LevelController, that Player_gun looks up.
/// </summary>
public class Level_Controller : MonoBehaviour
{
}
