using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the snake; the segments are its children and BodyParts lists them, head first.
/// </summary>
public class SnakeMovement : MonoBehaviour
{
    public List<Transform> BodyParts = new List<Transform>();
    public GameObject BodyPrefab;
    public TextMesh PartsAmountTextMesh;
    public ParticleSystem SnakeParticle;
    public AudioSource As;

    // Update is called once per frame
    void Update()
    {
        PartsAmountTextMesh.text = BodyParts.Count.ToString();
    }

    // Adds one segment behind the last part, or at the snake when there is none.
    public void AddBodyPart()
    {
        Vector3 position = BodyParts.Count > 0 ? BodyParts[BodyParts.Count - 1].position - new Vector3(0, 0.5f, 0) : transform.position;
        Transform part = Instantiate(BodyPrefab, transform).transform;
        part.position = position;
        BodyParts.Add(part);
    }
}
