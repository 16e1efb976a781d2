/*
 * Runs the boot screen while PlayerPrefsMigration finishes, then fades to the Main scene. On the
 * animated path, Update waits for Unity's built-in splash to end, plays the boot clip, steps
 * through rocketFrames and then loops a sparkle. It loads Main once migrationcheck reads 1 after
 * at least one sparkle, or after 15 seconds in any case. gameIsLoading stops LoadTheGame from
 * starting twice, and LoadTheGame sets sparkleAnimPlayed so no further sparkle begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour {

    public bool skipSplashScreen = false;

    public Transform pearTransform;
    public Transform sparkle;

    public GameObject preloadedAssets;
    public Sprite[] rocketFrames;

    float startTime = 0f;

    public GameObject[] splashScreenPieces;
    bool shouldUseStaticSplash = false;

    [SerializeField]
    int numSparklesPlayed = 0;
    [SerializeField]
    bool gameIsLoading = false;
    [SerializeField]
    bool splashAnimPlayed = false;
    [SerializeField]
    bool sparkleAnimPlayed = false;

    void Awake() {
        // Awake runs before any Start in the scene, so encrypted prefs are initialised before
        // migration code reads them.
        EncryptedPlayerPrefs.Init();
    }

    void Start () {

        Destroy(preloadedAssets, 0.4f);

        startTime = Time.time;

        // Skipping only shortens the wait to 0.1 seconds. The fade and the scene load still
        // happen.
        if (skipSplashScreen) {
            StartCoroutine(LoadTheGame(0.1f));
        }

        if (shouldUseStaticSplash && !skipSplashScreen) {
            for (int i = 0; i < splashScreenPieces.Length; i++) {
                splashScreenPieces[i].SetActive(true);
            }

            pearTransform.GetComponent<Image>().sprite = rocketFrames[rocketFrames.Length - 1];
            // Play glint animation
            StartCoroutine(PlaySparkleAnimation(2f));

            // Do the migration and load the game
            StartCoroutine(LoadTheGame(6f));
        }
    }

    void Update() {
        if (!shouldUseStaticSplash && !skipSplashScreen) {
            // First play the boot animation
            if (!Application.isShowingSplashScreen && !splashAnimPlayed) {
                StartCoroutine(PlaySplashAnimation());
                splashAnimPlayed = true;
            }

            // Force exit the splash if data migration takes more than 15 seconds
            if (Time.time - startTime > 15f && !gameIsLoading) {
                // Fallback so the game loads after 15 seconds even if migrationcheck never turns
                // 1.
                StartCoroutine(LoadTheGame(0f));
                gameIsLoading = true;
            }

            // Once the rocket is done flying loop the sparkle and do the migration until then
            if (numSparklesPlayed >= 1) {
                // If the migration is done we can go to the game:
                if (PlayerPrefs.GetInt("migrationcheck", 0) == 1 && !gameIsLoading) {
                    StartCoroutine(LoadTheGame(0f));
                    gameIsLoading = true;
                } else if (!sparkle.GetComponent<Animation>().isPlaying && !sparkleAnimPlayed) {
                    StartCoroutine(PlaySparkleAnimation(2f));
                    sparkleAnimPlayed = true;
                }
            }
        }
    }

    IEnumerator PlaySplashAnimation() {
        yield return new WaitForSeconds(0.4f);

        gameObject.GetComponent<Animation>().Play();

        // Waits the full length of the boot clip before the rocket frames start.
        yield return new WaitForSeconds(gameObject.GetComponent<Animation>().clip.length);

        StartCoroutine(PlayRocketAnimation());
    }

    IEnumerator PlaySparkleAnimation(float delay) {

        yield return new WaitForSeconds(delay);

        sparkle.gameObject.SetActive(true);
        sparkle.GetComponent<Animation>().Play();

        yield return new WaitForSeconds(sparkle.GetComponent<Animation>().clip.length);

        // The first completed sparkle is what lets Update start checking migrationcheck.
        numSparklesPlayed++;
        sparkleAnimPlayed = false;

        sparkle.gameObject.SetActive(false);
    }

    IEnumerator PlayRocketAnimation() {
        // Each frame appears after 0.05 seconds, so 20 frames take one second.
        for (int i = 0; i < rocketFrames.Length; i++) {
            yield return new WaitForSeconds(0.05f);
            pearTransform.GetComponent<Image>().sprite = rocketFrames[i];
        }
        StartCoroutine(PlaySparkleAnimation(0f));
    }

    IEnumerator LoadTheGame(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        sparkleAnimPlayed = true;

        // The value BeginFade returns is used as the wait before the scene load.
        float fadeTime = GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        Application.LoadLevel("Main");
    }
}
