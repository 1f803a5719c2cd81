/*
 * Drives the main menu by turning the camera and swapping panels. SetMenu shows the new panel at
 * once, sets the camera's target rotation, records nextMenu and restarts transitionValue from 0.
 * Each frame Update eases the camera toward that rotation, adds a small random idle wobble, and
 * eases two animator parameters by destination. Once transitionValue climbs back to 0.9, Update
 * commits nextMenu as currentMenu and leaves only its panel active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    #region Config
    public float movimentAngle = 45.0f;
    public float transitionLerp = 0.3f;
    public float idleMovimentAngle = 3.0f;
    public float idleMovimentLerp = 1.0f;
    #endregion
    #region Variables
    public Transform camera;
    public Animator animator;
    public RectTransform mainMenu;
    public RectTransform settings0Menu;
    public RectTransform ballsMenu;
    public RectTransform recordsMenu;
    public RectTransform optionsMenu;
    public RectTransform adsFreeButton;
    float horizontal;
    float vertical;
    Quaternion mainRotation = Quaternion.identity;
    Quaternion targetRotation = Quaternion.identity;
    Quaternion idleRotation = Quaternion.identity;
    Quaternion currentIdleRotation = Quaternion.identity;
    /// <summary>
    /// Infinity makes the first Update pick an idle rotation at once.
    /// </summary>
    float movimentTime = Mathf.Infinity;
    /// <summary>
    /// Starts at 1 so the first Update commits nextMenu Main immediately, showing only the main
    /// panel.
    /// </summary>
    float transitionValue = 1.0f;
    #endregion
    #region Properties
    public Menus nextMenu { get; private set; }
    public Menus currentMenu { get; private set; }
    #endregion
    #region Nested Classes/Structures
    public enum Menus
    {
        /// <summary>
        /// Null lets currentMenu start unequal to Main; the int overload maps UI values 0 to 4 onto
        /// the other members.
        /// </summary>
        Null = -1,
        Main = 0,
        Settings_0,
        Balls,
        Records,
        Options
    }
    #endregion
    #region Unity Callbacks
    void Start()
    {
        // sets skybox:
        RenderSettings.skybox = GameSettings.MainSettings.scenes[GameSettings.MainSettings.currentScene].blurSkybox;

        currentMenu = Menus.Null;
        nextMenu = Menus.Main;

        // disable ads free button if already payed:
        if(GameSettings.MainSettings.adsFree)
            adsFreeButton.gameObject.SetActive(false);
    }

    void Update()
    {
        movimentTime += Time.deltaTime;
        // Every idleMovimentLerp seconds, a new random tilt of up to idleMovimentAngle degrees on
        // x and y becomes the wobble target.
        if(movimentTime >= idleMovimentLerp)
        {
            idleRotation = Quaternion.Euler(Random.Range(-idleMovimentAngle, idleMovimentAngle), Random.Range(-idleMovimentAngle, idleMovimentAngle), 0f);
            movimentTime = 0f;
        }

        mainRotation = Quaternion.Lerp(mainRotation, targetRotation, Time.deltaTime / transitionLerp);
        currentIdleRotation = Quaternion.Lerp(currentIdleRotation, idleRotation, Time.deltaTime / idleMovimentLerp);
        camera.rotation = currentIdleRotation * mainRotation;

        // Eases toward 1 after SetMenu zeroes it; at 60 fps with transitionLerp 0.3 the gap
        // shrinks about 5.6% per frame, reaching 0.9 after about 40 frames, two thirds of a
        // second.
        transitionValue = Mathf.Lerp(transitionValue, 1, Time.deltaTime / transitionLerp);
        if(currentMenu != nextMenu && transitionValue >= 0.9f)
        {
            // Only at commit are the other panels hidden, so the old and new panels are both
            // visible during the camera turn.
            currentMenu = nextMenu;
            if(currentMenu == Menus.Main)
                mainMenu.gameObject.SetActive(true);
            else
                mainMenu.gameObject.SetActive(false);
            
            if(currentMenu == Menus.Settings_0)
                settings0Menu.gameObject.SetActive(true);
            else
                settings0Menu.gameObject.SetActive(false);

            if(currentMenu == Menus.Balls)
                ballsMenu.gameObject.SetActive(true);
            else
                ballsMenu.gameObject.SetActive(false);

            if(currentMenu == Menus.Records)
                recordsMenu.gameObject.SetActive(true);
            else
                recordsMenu.gameObject.SetActive(false);

            if(currentMenu == Menus.Options)
                optionsMenu.gameObject.SetActive(true);
            else
                optionsMenu.gameObject.SetActive(false);
        }

        // Settings_0 and Balls drive the horizontal parameter to +1 and -1, and Records and
        // Options drive the vertical one the same way; any other menu eases both back to 0.
        float tempHorizontal = 0f;
        if(nextMenu == Menus.Settings_0)
            tempHorizontal = 1f;
        else if(nextMenu == Menus.Balls)
            tempHorizontal = -1f;

        horizontal = Mathf.Lerp(horizontal, tempHorizontal, Time.deltaTime / transitionLerp);

        float tempVertical = 0f;
        if(nextMenu == Menus.Records)
            tempVertical = 1.0f;
        else if(nextMenu == Menus.Options)
            tempVertical = -1f;

        vertical = Mathf.Lerp(vertical, tempVertical, Time.deltaTime / transitionLerp);

        animator.SetFloat("horizontal", horizontal);
        animator.SetFloat("vertical", vertical);
    }
    #endregion
    #region Public Methods
    public void SetMenu(int newMenu)
    {
        SetMenu((Menus)newMenu);
    }

    public void SetMenu(Menus newMenu)
    {
        // Any other value, including Null, only restarts the transition, and committing Null hides
        // every panel.
        switch(newMenu)
        {
            case Menus.Main:
                mainMenu.gameObject.SetActive(true);
                targetRotation = Quaternion.Euler(0f, 0f, 0f);
                break;

            case Menus.Settings_0:
                settings0Menu.gameObject.SetActive(true);
                targetRotation = Quaternion.Euler(0f, movimentAngle, 0f);
                break;
            
            case Menus.Balls:
                ballsMenu.gameObject.SetActive(true);
                targetRotation = Quaternion.Euler(0f, -movimentAngle, 0f);
                break;
            
            case Menus.Records:
                recordsMenu.gameObject.SetActive(true);
                targetRotation = Quaternion.Euler(-movimentAngle, 0f, 0f);
                break;

            case Menus.Options:
                optionsMenu.gameObject.SetActive(true);
                targetRotation = Quaternion.Euler(movimentAngle, 0f, 0f);
                break;

            default:
                break;
        }
        transitionValue = 0f;
        nextMenu = newMenu;
    }
    #endregion
}
