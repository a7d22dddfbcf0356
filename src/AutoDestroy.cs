using UnityEngine;

/// <summary>
/// Sits on each numbered block; HitBoxBehavior takes its life, and the block goes once none is left.
/// </summary>
public class AutoDestroy : MonoBehaviour
{
    public long life;
    // The hits this block has taken.
    public int boxLife;
    // The life that picks the chunk tier of the next hit.
    public long blockLife;
    public bool dontMove;
    public TextMesh LifeText;

    // Start is called before the first frame update
    void Start()
    {
        blockLife = life;
        UpdateText();
        SetBoxColor();
    }

    // Update is called once per frame
    void Update()
    {
        if (life <= 0)
        {
            Destroy(gameObject);
        }
    }

    public void UpdateText()
    {
        LifeText.text = life.ToString();
    }

    // From green for a block of little life to red for one of 50 or more.
    public void SetBoxColor()
    {
        float heat = System.Math.Min(life, 50) / 50f;
        GetComponent<SpriteRenderer>().color = new Color(heat, 1 - heat, 0);
    }
}
