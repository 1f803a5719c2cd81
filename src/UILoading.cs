/*
 * Loads SceneLoader.nextSceneName in the background behind a blurred skybox. It shows a circular
 * progress bar and cycling dots, and holds the new scene back until a minimum display time has
 * passed.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSettings;
using UnityEngine.SceneManagement;

public class UILoading : MonoBehaviour {

    public UICircleProgress circleProgress;
    public Text loadingText;
    public float loadingDotsSpeed = 2f;
    public float minTimeLoading = 3f;

    AsyncOperation operation;
    string loadingString;
    float time, timeLoading;

    void Start(){
        RenderSettings.skybox = MainSettings.scenes[MainSettings.currentScene].blurSkybox;
        operation = SceneManager.LoadSceneAsync(SceneLoader.nextSceneName);
        // With activation held, Unity's reported progress stops at 0.9. That is why Update divides
        // by 0.9 to reach a full bar.
        operation.allowSceneActivation = false;
    	loadingString = Language.GetString("loading");
    }

    void Update(){
        // The bar follows whichever is further behind: elapsed time or loading. For example, at
        // 1.5 s of a 3 s minimum with loading finished, it shows min(0.5, 1) = 0.5.
        circleProgress.progress = Mathf.Min(timeLoading / minTimeLoading, operation.progress / 0.9f);

        timeLoading += Time.deltaTime;
        // At speed 2, the phase wraps every half second. Each quarter of the phase adds one dot,
        // from none up to three.
        time += Time.deltaTime * loadingDotsSpeed;
        if(time >= 1f) {
            time = 0f;
        }
        string dots = string.Empty;
        if(time >= 0.75f) {
            dots = "...";
        } else if(time >= 0.5f) {
            dots = "..";
        } else if(time >= 0.25f) {
            dots = ".";
        }
        loadingText.text = loadingString + dots;

        // Activation is allowed only after the minimum time. The scene still switches only once
        // loading itself completes.
        if(timeLoading >= minTimeLoading){
    	    operation.allowSceneActivation = true;
    	}
    }
}
