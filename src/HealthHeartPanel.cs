/*
 * Keeps a row of heart icons in step with a float health value. It listens to
 * UIManager.OnDamageTaken, lowers and clamps health, and redraws. Once health reaches zero it asks
 * UIManager to end the game, and ResetHearts refills health for a restart.
 */
using System.Collections.Generic;
using UnityEngine;

public class HealthHeartPanel : MonoBehaviour 
{
    private List<HealthHeart> hearts = new List<HealthHeart>();
    public GameObject heartPrefab;
    public float health;
    public float maxHealth;

    private void OnEnable()
    {
        UIManager.OnDamageTaken += HandleDamageTaken;
    }

    private void OnDisable()
    {
        UIManager.OnDamageTaken -= HandleDamageTaken;
    }

    private void HandleDamageTaken(int damage)
    {
        health -= damage;

        health = Mathf.Clamp(health, 0, maxHealth);
        DrawHearts();

        if (health <= 0)
        {
            TriggerGameOver();
        }
    }

    private void TriggerGameOver()
    {
        UIManager.Instance.TriggerGameOver(); 
    }

    public void ResetHearts()
    {
        health = maxHealth;
        DrawHearts(); 
    }

    public void DrawHearts()
    {
        ClearHearts();
        // Every redraw destroys and re-creates one heart per whole unit of maxHealth, and any
        // fractional part is dropped.
        int max_health = (int)maxHealth;
        for (int i = 0; i < max_health; i++)
        {
            CreateEmptyHeart();
        }

        for (int i = 0; i < hearts.Count; i++)
        {
            // Each heart gets the health left past its index, clamped to 0–1 and then truncated.
            // With health 2.5, hearts 0 and 1 get 1 and heart 2 gets 0.
            int heartStatusRemainder = (int)Mathf.Clamp(health - i, 0, 1);
            hearts[i].SetHeartImage((HeartStatus)heartStatusRemainder);
        }
    }

    public void CreateEmptyHeart()
    {
        GameObject newHeart = Instantiate(heartPrefab, transform);
        HealthHeart heart = newHeart.GetComponent<HealthHeart>();
        heart.SetHeartImage(HeartStatus.Empty);
        hearts.Add(heart);
    }

    public void ClearHearts()
    {
        foreach (Transform t in transform)
        {
            Destroy(t.gameObject);
        }
        hearts = new List<HealthHeart>();
    }

    private void Start()
    {
        DrawHearts();
    }

}
