/*
 * A three-step tutorial that freezes game time on Start and advances one page per key press. The
 * first two presses hide image1 and image2. The third hides the panel, restores timeScale to 1 and
 * clears InTutorial.
 */
using UnityEngine;

public class Tutorial : Singleton<Tutorial>
{
    [SerializeField] private GameObject panel;

    public bool InTutorial = true;

    [SerializeField] private GameObject image1;
    [SerializeField] private GameObject image2;
    [SerializeField] private GameObject image3;
    private int currentPage = 0;

    private void Start()
    {
        // timeScale 0 stops physics and scaled timers until the final page is dismissed.
        Time.timeScale = 0f;    
    }

    private void Update()
    {
        if (Input.anyKeyDown)
        {
            if (currentPage == 0)
            {
                AudioManager.Instance.PlaySFX("FlipPage");
                image1.SetActive(false);
                // Returning after each step makes one key press advance exactly one page.
                currentPage++;
                return;
            }

            if (currentPage == 1)
            {
                AudioManager.Instance.PlaySFX("FlipPage");
                image2.SetActive(false);
                currentPage++;
                return;
            }

            // After this step currentPage is 3, so further keys leave timeScale to the pause.
            if (currentPage == 2)
            {
                AudioManager.Instance.PlaySFX("PageFlip");
                panel.gameObject.SetActive(false);
                Time.timeScale = 1f;
                InTutorial = false;
                currentPage++;
                return;
            }
        }
    }
}
