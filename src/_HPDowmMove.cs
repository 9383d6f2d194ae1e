using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A floating number of the tower's health: it shows a change, moves away from the slider for
/// time seconds, then hides.
/// </summary>
public class _HPDowmMove : MonoBehaviour
{
    public float speed;
    public float time;

    private Text hpText;
    private float timer;
    private float way;

    private void Awake()
    {
        hpText = GetComponent<Text>();
        gameObject.SetActive(false);
    }

    public void StartMotion(int damage)
    {
        Show("-" + damage, -1);
    }

    public void StartMotionUp(int addHp)
    {
        Show("+" + addHp, 1);
    }

    private void Show(string value, float direction)
    {
        hpText.text = value;
        way = direction;
        timer = time;
        transform.position = transform.parent.position;
        gameObject.SetActive(true);
    }

    void Update()
    {
        transform.position += Vector3.up * (way * speed * Time.deltaTime);
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
