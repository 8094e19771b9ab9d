/*
 * Floating text that removes itself after destroyAfter seconds. Until then it is either pinned 5.8
 * units above attachedEntity or drifts upward at speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveText : GameClass
{
    public Text textPrefab;
    public float speed;
    public float destroyAfter;
    private float timer;

    public Canvas canvas;
    public Outline outLine;

    public GameEntity attachedEntity;

    // Use this for initialization
    void Start ()
    {
        timer = destroyAfter;
	}

    public void ChangeTextValue(string newTextValue, int order)
    {
        textPrefab.text = newTextValue;
        canvas.sortingOrder = order;
    }

    void LateUpdate()
    {
        timer -= Time.deltaTime;
        if (timer < 0)
        {
            // Destroy takes effect at the end of the frame, so the rest of this update still runs.
            Destroy(this.gameObject);
        }

        if (timer < 0)
        {
            timer = 0;
        }

        if(attachedEntity != null)
        {
            transform.position = new Vector3(attachedEntity.transform.position.x, attachedEntity.transform.position.y + 5.8f, attachedEntity.transform.position.z);
        }     
        else if(speed > 0)
        {
            transform.Translate(Vector3.up * speed * Time.deltaTime);
        }
    }

    void SetTextAlpha(Text text, float alpha)
    {
        Color c = text.color;
        c.a = alpha;

        text.color = c;

        // Cubing makes the outline fade faster than the text: a text alpha of 0.5 gives an outline
        // alpha of 0.125.
        float a2 = alpha * alpha * alpha;

        Color c2 = outLine.effectColor;
        c2.a = a2;

        outLine.effectColor = c2;
    }
}
