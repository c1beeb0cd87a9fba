/*
 * Reads the keyboard each frame. Space hurts the cat through CatBehaviour, and held A or D shifts
 * the cat transform a fifteenth of a unit per frame. F2 logs SaveSystem's scores.
 */
using UnityEngine;

public class Controller : MonoBehaviour
{
    [SerializeField] private Transform cat;
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            CatBehaviour.Instance.HurtCat();
        }
        if (Input.GetKey(KeyCode.A))
        {
            cat.position += Vector3.left / 15;
        }
        if (Input.GetKey(KeyCode.D))
        {
            cat.position += Vector3.right / 15;
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            Debug.Log(SaveSystem.Instance.Scores);
        }
    }
}
