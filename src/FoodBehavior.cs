using UnityEngine;

/// <summary>
/// Sits on each numbered food: the head grows by foodAmount segments when it eats it.
/// </summary>
public class FoodBehavior : MonoBehaviour
{
    public int foodAmount;
}
