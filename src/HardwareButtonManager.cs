/*
 * Keeps one persistent object that runs a single replaceable action when the back key is released.
 * Screens install their handler with setBackButtonAction, and IsEnableBackButton can suspend it
 * without clearing the handler.
 */
using UnityEngine;
using UnityEngine.Events;


public class HardwareButtonManager : MonoBehaviour
{
    public static HardwareButtonManager instance;
    
    private UnityAction backButtonAction;

    private bool isEnableBackButton= true;

    public bool IsEnableBackButton
    {
        get
        {
            return isEnableBackButton;
        }
       
        set
        {
          isEnableBackButton = value;   
        }
    }
    private void Awake()
    {
        if (instance == null)
            instance = this;
        if (instance != this)
            Destroy(gameObject);
        DontDestroyOnLoad(gameObject);
    }

    public void setBackButtonAction(UnityAction action)
    {
        backButtonAction = action;
    }

    public UnityAction getBackButtonAction()
    {
        return backButtonAction;
    }

    void Update()
	{
		// GetKeyUp is true only on the release frame, so one press runs the action once; an action
		// must have been set beforehand.
		if (Input.GetKeyUp(KeyCode.Escape) && isEnableBackButton)
        {
            backButtonAction();
		}
	}
}
